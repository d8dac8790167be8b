/*
 * A UI card that is reset face down when enabled, gets its content from SetCard, flips over with
 * TurnCard and then plays a selection animation and applies its effect. SetCard picks the text,
 * the front sprite kept in reservefront and, for hero cards, either the random-hero flag or a
 * concrete character type. TurnCardCoroutine, SelectCard and CardAbility2 all read that shared
 * state later, so SetCard has to run before the flip. The tweens and waits use unscaled time, so
 * the whole sequence also plays while Time.timeScale is zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class Card : MonoBehaviour
{
	/// <summary>
	/// Shadows the inherited transform property with a field filled in Awake; every use of
	/// transform in this class reads this cached value.
	/// </summary>
	[HideInInspector]public Transform transform;
	public Button cardButton;
	public Image myImage, insideImage, myMaskImage;
	public Text cardText;
	/// <summary>
	/// back is shown while face down. front is the normal revealed base and frontGold the base for
	/// a random-hero card.
	/// </summary>
	[SerializeField]Sprite back, front, frontGold;
	/// <summary>
	/// Front sprite chosen by SetCard and applied to myMaskImage only when the card is revealed.
	/// </summary>
	Sprite reservefront;

	public Image emblumImg;
	public Sprite meleeEmblum, magicEmblum, allEmblum;
	
	[SerializeField]Sprite frontRandomHero, frontHero, frontHeal, frontBallCount, frontBallDamage, frontMagicDamage, frontPhysicsDamage;
	[SerializeField]Sprite frontIllustArcher, frontIllustBabarian, frontIllustBerserker, frontIllustDruid, frontIllustElemental,
	 frontIllustFighter, frontIllustGrimreaper, frontIllustHealer, frontIllustMage, frontIllustMageWarrior, frontIllustMusican,
	frontIllustNecro, frontIllustThief, frontIllustWarrior, frontIllustJoker;

	public RectTransform manaTrans, meleeTrans, balldmgTrans;

	public CARDTYPE cardType;

	bool isBallCard;
	public CHARACTERTYPE ballType;

	bool isHeroRandom;
	/// <summary>
	/// Character chosen in SetCard for a non-random hero card; CardAbility2 reuses it so the
	/// granted hero matches the one shown.
	/// </summary>
	CHARACTERTYPE newCharType;

	// Use this for initialization
	void Awake ()
	{
		if(myImage == null)
			myImage = GetComponent<Image>();
		if(cardButton == null)
			cardButton = GetComponent<Button>();
		transform = GetComponent<Transform>();
	}

	void OnEnable()
	{
		// The button stays disabled until TurnCardCoroutine finishes the reveal, so a face-down
		// card cannot be picked.
		if(cardButton)
			cardButton.enabled = false;

		if(myImage)
			myImage.sprite = back;
		// Alpha is restored here because SelectCard fades these graphics to transparent, and a
		// reused card would otherwise stay invisible.
		myImage.color = Color.white;
		myMaskImage.color = Color.white;
		insideImage.color = Color.white;
		if(emblumImg)
			emblumImg.color = Color.white;
		cardText.color = myColor.GetColor(214, 171, 87, 255);
		transform.localScale = Vector3.one;
		// Starts turned 180° around Y so the back faces the viewer; TurnCard rotates it back to
		// zero.
		transform.localRotation = Quaternion.Euler(0, 180, 0);
		isBallCard = false;

		if(myMaskImage)
			myMaskImage.gameObject.SetActive(false);
		if(insideImage)
			insideImage.gameObject.SetActive(false);
		if(cardText)
			cardText.gameObject.SetActive(false);

		if(emblumImg != null)
			emblumImg.gameObject.SetActive(false);
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	public void SetCard(CARDTYPE cardType)
	{
		this.cardType = cardType;

		switch(this.cardType)
		{
			case CARDTYPE.HERO:
				// The float range includes both ends, so ran <= 20 gives about a 20% chance of a
				// random-hero card.
				float ran = Random.Range(0f, 100f);
				if(ran <= 20)
				{
					isHeroRandom = true;
					reservefront = frontRandomHero;
					cardText.text = "随机英雄";
				}
				else
				{
					reservefront = frontHero;
					isHeroRandom = false;

					newCharType = GameManager.Instance.GetRandomCharacterType();

					SetCharacterIllustSet(newCharType);

					cardText.text = PlayerInfo.Instance.GetCharacterTypeText(newCharType);
				}
				break;
			case CARDTYPE.HEAL:
				cardText.text = "治疗";
				reservefront = frontHeal;
				break;
			case CARDTYPE.BALLCOUNT:
				cardText.text = "新球";
				reservefront = frontBallCount;
				break;
			case CARDTYPE.BALLDAMAGE:
				cardText.text = "球伤害";
				reservefront = frontBallDamage;
				break;
			case CARDTYPE.MAGICDAMAGE:
				cardText.text = "魔法伤害";
				reservefront = frontMagicDamage;
				break;
			case CARDTYPE.PHYSICSDAMAGE:
				cardText.text = "物理伤害";
				reservefront = frontPhysicsDamage;
				break;
		}
	}

	public void TurnCard()
	{
		// The rotation starts after a 0.2s delay and lasts 0.4s; OutBack briefly overshoots past
		// zero before it settles.
		transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 0), 0.4f).SetUpdate(true).SetEase(Ease.OutBack).SetDelay(0.2f);
		StartCoroutine(TurnCardCoroutine());
	}

	IEnumerator TurnCardCoroutine()
	{
		// Reads the quaternion's y component, which is sin(angle/2) for a turn about Y. It is 1 at
		// 180° and 0.5 at 60°, so the faces swap once the card has turned past edge-on.
		yield return new WaitUntil(()=> (transform.localRotation.y <= 0.5f));
		AudioManager.Instance.PlaySFX("ui_card_unroll");
		if(myImage)
			myImage.sprite = front;
		if(cardText)
			cardText.color = myColor.GetColor(214, 171, 87, 255);

		if(cardType == CARDTYPE.HERO)
		{
			// A random-hero card hides the illustration and uses the gold base with darker text in
			// place of the emblem and art.
			if(isHeroRandom)
			{
				if(insideImage != null)
					insideImage.gameObject.SetActive(false);
				if(myImage)
					myImage.sprite = frontGold;
				if(cardText)
					cardText.color = myColor.GetColor(89, 63, 1, 255);
			}
			else
			{
				if(emblumImg != null)
					emblumImg.gameObject.SetActive(true);
				if(insideImage != null)
					insideImage.gameObject.SetActive(true);
			}
		}
		else
		{
			if(insideImage != null)
				insideImage.gameObject.SetActive(false);
		}
		
		if(cardText)
			cardText.gameObject.SetActive(true);
		if(myMaskImage)
		{
			myMaskImage.gameObject.SetActive(true);
			// The type-specific front set up in SetCard goes onto the mask image on top of the
			// base sprite.
			myMaskImage.sprite = reservefront;
		}

		cardButton.enabled = true;
	}

	public void SelectCard()
	{
		transform.SetAsLastSibling();
		// The sequence on unscaled time runs as follows. The card pops to 1.3 over 0.4s and slides
		// to x = 0 from 0.4s to 0.7s. At 0.9s a hero or heal card grows to 1.8, while a stat card
		// shrinks toward its matching stat's position.
		transform.DOScale(1.3f, 0.4f).SetUpdate(true).SetEase(Ease.OutBounce);
		transform.DOLocalMoveX(0f, 0.3f).SetUpdate(true).SetDelay(0.4f);
		RectTransform tf = transform as RectTransform;
		// BALLCOUNT has no case here, so that card only pops, centres and fades.
		switch(cardType)
		{
			case CARDTYPE.HERO:
			case CARDTYPE.HEAL:
				transform.DOScale(1.8f, 0.3f).SetUpdate(true).SetDelay(0.9f);
				break;
			case CARDTYPE.BALLDAMAGE:
				tf.DOAnchorPos(balldmgTrans.anchoredPosition3D, 0.3f).SetUpdate(true).SetDelay(0.9f);
				transform.DOScale(0.1f, 0.3f).SetUpdate(true).SetDelay(0.9f);
				break;
			case CARDTYPE.MAGICDAMAGE:
				tf.DOAnchorPos(manaTrans.anchoredPosition3D, 0.3f).SetUpdate(true).SetDelay(0.9f);
				transform.DOScale(0.1f, 0.3f).SetUpdate(true).SetDelay(0.9f);
				break;
			case CARDTYPE.PHYSICSDAMAGE:
				tf.DOAnchorPos(meleeTrans.anchoredPosition3D, 0.3f).SetUpdate(true).SetDelay(0.9f);
				transform.DOScale(0.1f, 0.3f).SetUpdate(true).SetDelay(0.9f);
				break;
		}
		
		// The fade runs from 1.1s to 1.3s, when SelectCardCoroutine plays the disappear sound.
		myImage.DOColor(new Color(1, 1, 1, 0), 0.2f).SetUpdate(true).SetDelay(1.1f);
		myMaskImage.DOColor(new Color(1, 1, 1, 0), 0.2f).SetUpdate(true).SetDelay(1.1f);
		insideImage.DOColor(new Color(1, 1, 1, 0), 0.2f).SetUpdate(true).SetDelay(1.1f);
		cardText.DOColor(myColor.GetColor(214, 171, 87, 0), 0.2f).SetUpdate(true).SetDelay(1.1f);
		emblumImg.DOColor(new Color(1, 1, 1, 0), 0.2f).SetUpdate(true).SetDelay(1.1f);
		// The selection is reported only when UIManager's scp is set.
		if(UIManager.Instance.scp != null)
			UIManager.Instance.scp.SelectedCard(this);
		AudioManager.Instance.CardSelectSound();
		StartCoroutine(SelectCardCoroutine());
	}

	IEnumerator SelectCardCoroutine()
	{
		// Uses realtime so the sound still lines up with the unscaled tweens while the game is
		// paused.
		yield return new WaitForSecondsRealtime(1.3f);
		AudioManager.Instance.PlaySFX("ui_card_disappear");
	}

	/// <summary>
	/// Applies the four stat upgrades. Hero and heal cards are handled by CardAbility2.
	/// </summary>
	public void CardAbility()
	{
		switch(cardType)
		{
			case CARDTYPE.BALLCOUNT:
				GameManager.Instance.BallCountUp();
				break;
			case CARDTYPE.BALLDAMAGE:
				GameManager.Instance.BallDamageUp();
				break;
			case CARDTYPE.MAGICDAMAGE:
				GameManager.Instance.MagicDamageUp();
				break;
			case CARDTYPE.PHYSICSDAMAGE:
				GameManager.Instance.PhysicsDamageUp();
				break;
		}
	}

	public void CardAbility2()
	{
		switch(cardType)
		{
			case CARDTYPE.HERO:
				UIManager.Instance.ChangeCharacterPopupOn();
				if(isHeroRandom)// 랜덤카드일 경우 특수 처리
				{
					CHARACTERTYPE charType;
					while(true)
					{
						// The int overload excludes its maximum, so this picks from value 3 up to
						// just below CHARACTERTYPE_END. It repeats until GameManager reports a
						// type the player does not already have.
						charType = (CHARACTERTYPE)Random.Range(3, (int)CHARACTERTYPE.CHARACTERTYPE_END);
						if(!GameManager.Instance.CheckHaveCharacterType(charType))
							break;
					}
					UIManager.Instance.ChangeCharacterSetHero(charType);
				}
				else
				{
					UIManager.Instance.ChangeCharacterSetHero(newCharType);
				}
				break;
			case CARDTYPE.HEAL:
				// Passes 0.35f to HealMyCharacter.
				GameManager.Instance.characterBarGroup.HealMyCharacter(0.35f);
				break;
		}
	}

	/// <summary>
	/// Shows a character's illustration and sets the emblem to melee, magic or both. A type with no
	/// case leaves both unchanged, and so does a missing illustration sprite.
	/// </summary>
	public void SetCharacterIllustSet(CHARACTERTYPE charType)
	{
		if(insideImage)
		{
			// Stops any running tween on the illustration, such as the BallMove bob, so the reset
			// position and size are not overwritten afterwards.
			insideImage.rectTransform.DOKill();
			insideImage.rectTransform.anchoredPosition3D = new Vector3(-16, 48);
			insideImage.rectTransform.sizeDelta = new Vector2(680, 680);
		}

		Sprite emblumSprite = null;

		switch(charType)
		{
			case CHARACTERTYPE.MAGE:
				if(insideImage && frontIllustMage)
					insideImage.sprite = frontIllustMage;
				emblumSprite = magicEmblum;
				break;
			case CHARACTERTYPE.BERSERKER:
				if(insideImage && frontIllustBerserker)
					insideImage.sprite = frontIllustBerserker;
				emblumSprite = meleeEmblum;
				break;
			case CHARACTERTYPE.WARRIOR:
				if(insideImage && frontIllustWarrior)
					insideImage.sprite = frontIllustWarrior;
				emblumSprite = meleeEmblum;
				break;
			case CHARACTERTYPE.ARCHER:
				if(insideImage && frontIllustArcher)
					insideImage.sprite = frontIllustArcher;
				emblumSprite = meleeEmblum;
				break;
			case CHARACTERTYPE.HEALER:
				if(insideImage && frontIllustHealer)
					insideImage.sprite = frontIllustHealer;
				emblumSprite = magicEmblum;
				break;
			case CHARACTERTYPE.THIEF:
				if(insideImage && frontIllustThief)
					insideImage.sprite = frontIllustThief;
				emblumSprite = meleeEmblum;
				break;
			case CHARACTERTYPE.GRIMREAPER:
				if(insideImage && frontIllustGrimreaper)
					insideImage.sprite = frontIllustGrimreaper;
				emblumSprite = magicEmblum;
				break;
			case CHARACTERTYPE.NECRO:
				if(insideImage && frontIllustNecro)
					insideImage.sprite = frontIllustNecro;
				emblumSprite = magicEmblum;
				break;
			case CHARACTERTYPE.BABARIAN:
				if(insideImage && frontIllustBabarian)
					insideImage.sprite = frontIllustBabarian;
				emblumSprite = meleeEmblum;
				break;
			case CHARACTERTYPE.DRUID:
				if(insideImage && frontIllustDruid)
					insideImage.sprite = frontIllustDruid;
				emblumSprite = magicEmblum;
				break;
			case CHARACTERTYPE.ELEMENTALMASTER:
				if(insideImage && frontIllustElemental)
					insideImage.sprite = frontIllustElemental;
				emblumSprite = magicEmblum;
				break;
			case CHARACTERTYPE.MAGEWARRIOR:
				if(insideImage && frontIllustMageWarrior)
					insideImage.sprite = frontIllustMageWarrior;
				emblumSprite = allEmblum;
				break;
			case CHARACTERTYPE.MUSICIAN:
				if(insideImage && frontIllustMusican)
					insideImage.sprite = frontIllustMusican;
				emblumSprite = magicEmblum;
				break;
			case CHARACTERTYPE.FIGHTER:
				if(insideImage && frontIllustFighter)
					insideImage.sprite = frontIllustFighter;
				emblumSprite = meleeEmblum;
				break;
			case CHARACTERTYPE.JOKER:
				if(insideImage && frontIllustJoker)
					insideImage.sprite = frontIllustJoker;
				emblumSprite = allEmblum;
				break;
			default:
				break;
		}
		
		if(emblumSprite != null && emblumImg != null)
		{
			emblumImg.sprite = emblumSprite;
		}
	}

	
	/// <summary>
	/// Bobs the illustration down 20 units and back up over one second each way. Each completed
	/// cycle starts the next, so it repeats until something calls DOKill on the rect.
	/// </summary>
	void BallMove()
	{
		insideImage.rectTransform.DOKill();
		insideImage.rectTransform.DOAnchorPosY(-20, 1).SetUpdate(true).SetRelative(true).OnComplete(()=>
		{
			insideImage.rectTransform.DOAnchorPosY(20, 1).SetUpdate(true).SetRelative(true).OnComplete(()=>
			{
				BallMove();
			});
		});
	}
}
