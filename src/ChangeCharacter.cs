/*
 * Runs a paused popup in which a newly drawn character card either joins the party or replaces an
 * existing member. OnEnable freezes game time, fills the card slots from the character bar list
 * through Reset, and starts OnEnableNextFrame, which slides the cards in on unscaled-time tweens.
 * With fewer than three characters the drawn card is added automatically through GetNewHero.
 * Otherwise the player selects a card and presses Change, or presses DontChange. Each of these
 * three exits fades the popup and ends in DontChangeCoroutine, which starts the stage move and
 * hides the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class ChangeCharacter : MonoBehaviour {

	/// <summary>
	/// Slots are indexed in step with characterList, so Reset needs at least as many slots as there
	/// are characters.
	/// </summary>
	public CharacterCard[] chars;
	public Image backImg;

	public Button dontChange;
	public Button change;

	/// <summary>
	/// Set in SelectedCharacterCard and read by Change, so a card must be selected before Change
	/// runs.
	/// </summary>
	private CharacterCard changeCard;
	public DrawCard drawCard;
	private bool isChangeMode;
	private int characterListCount;
	private bool setDrawCard;

	void OnEnable () {

		UIManager.Instance.TouchBlockOff ();

		// Time scale zero pauses gameplay, so every tween here uses SetUpdate(true) and every wait
		// is realtime, letting the popup animate while paused.
		Time.timeScale = 0;


		characterListCount = GameManager.Instance.characterBarGroup.characterList.Count;
		// With 2 characters the drawn card is appended at index 2 without asking; with 3 or more
		// the player must choose.
		if (characterListCount >= 3) {
			isChangeMode = true;
		} else {
			isChangeMode = false;
		}

		Reset ();


		// The change button stays hidden until a card is selected, and dontChange is offered only
		// when there is a choice to make.
		if(!isChangeMode) {

			dontChange.gameObject.SetActive (false);
			change.gameObject.SetActive (false);
		
		} else {

			dontChange.gameObject.SetActive (true);
			change.gameObject.SetActive (false);
		}

		// The exits shrink and fade these buttons, so scale and colour are restored here or a
		// reopened popup would show them invisible.
		dontChange.transform.localScale = Vector3.one;
		dontChange.targetGraphic.color = Color.white;

		change.transform.localScale = Vector3.one;
		change.targetGraphic.color = Color.white;

		StartCoroutine (OnEnableNextFrame ());

	}

	void OnDisable () {

		Time.timeScale = 1;


		setDrawCard = false;

		UIManager.Instance.TouchBlockOn ();


	}

	/// <summary>
	/// Starts drawCard transparent at 1.5 scale and y 440, then fades it in and eases it to 1.3
	/// after 0.2 s; setDrawCard ignores repeat calls until OnDisable clears it.
	/// </summary>
	public void SetDrawCard(CHARACTERTYPE charType) {
		if (setDrawCard)
			return;

		if (drawCard) {
			drawCard.SetCharacter (charType);
			drawCard.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
			drawCard.myImage.color = new Color (1, 1, 1, 0);
			drawCard.emblemImg.color = new Color (1, 1, 1, 0);
			drawCard.rectTransform.anchoredPosition3D = new Vector3 (0, 440, 0);
			drawCard.myImage.DOColor (Color.white, 0.5f).SetUpdate (true).SetDelay (0.2f);
			drawCard.emblemImg.DOColor (Color.white, 0.5f).SetUpdate (true).SetDelay (0.2f);
			drawCard.transform.DOScale (1.3f, 0.6f).SetUpdate (true).SetEase (Ease.OutCubic).SetDelay (0.2f);
		}

		setDrawCard = true;
	}


	IEnumerator OnEnableNextFrame () {
		// Touches stay blocked through the intro and are released only after the final 1 s
		// realtime wait.
		UIManager.Instance.TouchBlockOn ();

		backImg.color = new Color (0, 0, 0, 0);
		float bgDelay = 0.2f;
		backImg.DOColor (new Color (0, 0, 0, 0.4f), bgDelay).SetUpdate (true);

		for (int a=0; a<chars.Length; a++) {


			if (a < characterListCount) {
				chars [a].gameObject.SetActive (true);
				chars [a].transform.DOKill ();
				chars [a].transform.localScale = Vector3.one;
				// Slot a starts at x = -1700 + 350a and settles at -350 + 350a. With 3 characters,
				// slot 0 waits 0.2*3 + 0.2 = 0.8 s and slot 2 waits 0.4 s, so the right-most card
				// arrives first.
				chars [a].transform.localPosition = new Vector3 (-1700 + a * 350, -420, 0);
				chars [a].transform.DOLocalMoveX (-350 + a * 350, 0.5f).SetUpdate (true).SetEase (Ease.OutCubic).SetDelay (0.2f * (characterListCount - a) + bgDelay);
			} else {
				chars [a].gameObject.SetActive (false);
				chars [a].transform.DOKill ();
				chars [a].transform.localScale = Vector3.one;
				chars [a].transform.localPosition = new Vector3 (-1700 + a * 350, -420, 0);
			}
		}

		// In add mode the card buttons are disabled so nothing can be selected, and the drawn card
		// is added once the 0.8 s intro has passed.
		if (!isChangeMode) {
			for (int a=0; a<chars.Length; a++) {
				chars [a].myButton.enabled = false;
			}
		

			yield return new WaitForSecondsRealtime (0.8f);

			GetNewHero ();
		
		} else {

			for (int a=0; a<chars.Length; a++) {
				chars [a].myButton.enabled = true;
			}
		
		}

		yield return new WaitForSecondsRealtime (1f);
	
		UIManager.Instance.TouchBlockOff ();

		yield return null;
	
	}

	public void Reset () {
		// Only slots that hold a character are filled and activated; OnEnableNextFrame is what
		// hides the unused ones.
		List<Character> cList = GameManager.Instance.characterBarGroup.characterList;
		if (cList.Count > 0) {
			for (int a=0; a<cList.Count; a++) {
				chars [a].SetCharacter (cList [a]);
				chars [a].gameObject.SetActive (true);
			}
		}
		
	}

	/// <summary>
	/// A null card still swaps the buttons, leaving changeCard as it was set by an earlier
	/// selection.
	/// </summary>
	public void SelectedCharacterCard (CharacterCard card) {

		for (int a=0; a<chars.Length; a++) {
			if (chars [a])
				chars [a].UnSelected ();
		}
		if (card) {
			card.Selected ();

			changeCard = card;
		}


		if (dontChange != null) {
			dontChange.gameObject.SetActive (false);
		}

		if (change != null) {
			change.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Restores the button state from before selection; changeCard is not cleared.
	/// </summary>
	public void UnSelectedCharacterCard () {

		for (int a=0; a<chars.Length; a++) {
			if (chars [a])
				chars [a].UnSelected ();
		}

		if (dontChange != null) {
			dontChange.gameObject.SetActive (true);
		}

		if (change != null) {
			change.gameObject.SetActive (false);
		}
	}

	public void GetNewHero () {

		UIManager.Instance.TouchBlockOn ();

		Time.timeScale = 1;

		// The target is the next free slot: with 2 characters, x = -350 + 2*350 = 350, the same
		// final x as slot 2 in the intro.
		Vector3 pos = new Vector3 (-350 + characterListCount * 350, -420, 0);
		if (drawCard) {
			drawCard.rectTransform.DOAnchorPos3D (pos, 0.4f).SetUpdate (true).SetEase (Ease.OutQuad)
				.SetDelay (0.2f).OnComplete (delegate {
					drawCard.transform.DOScale (1, 0.2f).SetUpdate (true).SetEase (Ease.InBack);
				});
		}
		GameManager.Instance.AddCharacter (drawCard.myCharType, characterListCount);


		StartCoroutine (GetNewHeroOver ());

	}

	/// <summary>
	/// After 0.8 s the cards, drawCard and both buttons shrink to 0.6 and fade. The backdrop then
	/// fades out and chains to DontChangeCoroutine.
	/// </summary>
	IEnumerator GetNewHeroOver () {

		yield return new WaitForSecondsRealtime (0.8f);

		for (int a=0; a<chars.Length; a++) {

			chars [a].transform.DOKill ();
			chars [a].transform.DOScale (0.6f, 0.4f).SetUpdate (true);
			chars [a].myImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
			chars [a].bgImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
			chars [a].textImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
			chars [a].maskImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
			chars [a].emblemImg.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);

		}

		drawCard.transform.DOScale (0.6f, 0.4f).SetUpdate (true);
		drawCard.myImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
		drawCard.bgImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
		drawCard.textImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
		drawCard.maskImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
		drawCard.emblemImg.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);

		dontChange.transform.DOScale (0.6f, 0.4f).SetUpdate (true);
		dontChange.targetGraphic.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);

		change.transform.DOScale (0.6f, 0.4f).SetUpdate (true);
		change.targetGraphic.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);

		// The 0.6 s delay lets the 0.4 s card shrink finish before the backdrop clears.
		backImg.DOColor (new Color (0, 0, 0, 0), 0.15f).SetUpdate (true).SetDelay (0.6f)
			.OnComplete (delegate {
				StartCoroutine (DontChangeCoroutine ());
			});

	}

	/// <summary>
	/// drawCard flies to the selected card's position while that card pops to 1.2, fades and is
	/// deactivated.
	/// </summary>
	public void Change () {

		AudioManager.Instance.ButtonClick ();

		UIManager.Instance.TouchBlockOn ();
		if (drawCard) {
			drawCard.rectTransform.DOAnchorPos3D (changeCard.rectTransform.anchoredPosition3D, 0.7f).SetUpdate (true).SetEase (Ease.OutQuad)
				.SetDelay (0.4f).OnComplete (delegate {
					drawCard.transform.DOScale (1, 0.3f).SetUpdate (true).SetEase (Ease.InBack);
				});
		}
		if (changeCard) {
			changeCard.transform.DOScale (1.2f, 0.4f).SetUpdate (true).SetEase (Ease.OutBack).OnComplete (delegate {
				changeCard.myImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).OnComplete (delegate {
					changeCard.gameObject.SetActive (false);
				});
			});		
		}

		// The new character goes in at the index the removed one held, which keeps the order of
		// the other slots.
		int removeIndex = GameManager.Instance.characterBarGroup.RemoveCharacter (changeCard.myCharacter);

		GameManager.Instance.AddCharacter (drawCard.myCharType, removeIndex);



		Time.timeScale = 1;

		StartCoroutine (GetNewHeroOver ());
	}

	/// <summary>
	/// Closes without touching the character list: all cards fade, and drawCard shrinks to 0.8
	/// rather than 0.6.
	/// </summary>
	public void DontChange () {
		UIManager.Instance.TouchBlockOn ();


		for (int a=0; a<chars.Length; a++) {

			chars [a].transform.DOKill ();
			chars [a].transform.DOScale (0.6f, 0.4f).SetUpdate (true);
			chars [a].myImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
			chars [a].bgImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
			chars [a].maskImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
			chars [a].textImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
			chars [a].emblemImg.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);

		}



		drawCard.transform.DOScale (0.8f, 0.4f).SetUpdate (true);
		drawCard.myImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
		drawCard.bgImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
		drawCard.maskImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
		drawCard.textImage.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);
		drawCard.emblemImg.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);


		dontChange.transform.DOScale (0.6f, 0.4f).SetUpdate (true);
		dontChange.targetGraphic.DOColor (new Color (1, 1, 1, 0), 0.2f).SetUpdate (true).SetDelay (0.2f);

		// The shorter 0.4 s delay is used here because there is no 0.8 s wait before the fade,
		// unlike GetNewHeroOver.
		backImg.DOColor (new Color (0, 0, 0, 0), 0.15f).SetUpdate (true).SetDelay (0.4f)
			.OnComplete (delegate {
				StartCoroutine (DontChangeCoroutine ());
			});

		Time.timeScale = 1;
	}

	/// <summary>
	/// The stage move starts only after the backdrop fade plus 0.2 s realtime. Deactivating the
	/// object then runs OnDisable, which clears setDrawCard and turns the touch block back on.
	/// </summary>
	IEnumerator DontChangeCoroutine () {
		yield return new WaitForSecondsRealtime (0.2f);

		Time.timeScale = 1;

		GameManager.Instance.MoveStageStart ();
		UIManager.Instance.ChangeCharacterPopupOff ();
		gameObject.SetActive (false);
	}

}
