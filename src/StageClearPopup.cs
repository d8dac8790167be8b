using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StageClearPopup : MonoBehaviour
{
	private void Awake()
	{
		this.cardTypeList = new List<CARDTYPE>();
	}

	private void OnEnable()
	{
		this.cardTypeList.Clear();
		this.cardTrans01.anchoredPosition3D = new Vector3(-1200f, 0f, 0f);
		this.cardTrans02.anchoredPosition3D = new Vector3(-1580f, 0f, 0f);
		this.cardTrans03.anchoredPosition3D = new Vector3(-1960f, 0f, 0f);
		this.bannerTrans.anchoredPosition3D = new Vector3(0f, 1400f, 0f);
		base.StartCoroutine(this.OnEnableNextFrame());
		this.backImage.color = new Color(0f, 0f, 0f, 0f);
		int num = 0;
		CARDTYPE item;
		if ((int)GameManager.Instance.SCORE <= 6)
		{
			while (num < 3)
			{
				item = (CARDTYPE)UnityEngine.Random.Range(0, 5);
				if (!this.cardTypeList.Contains(item))
				{
					this.cardTypeList.Add(item);
					num++;
				}
			}
		}
		else
		{
			float num2 = UnityEngine.Random.Range(0f, 100f);
			if (num2 <= 15f)
			{
				while (num < 3)
				{
					item = (CARDTYPE)UnityEngine.Random.Range(0, 4);
					if (!this.cardTypeList.Contains(item))
					{
						this.cardTypeList.Add(item);
						num++;
					}
				}
			}
			else
			{
				while (num < 3)
				{
					item = (CARDTYPE)UnityEngine.Random.Range(0, 5);
					if (!this.cardTypeList.Contains(item))
					{
						this.cardTypeList.Add(item);
						num++;
					}
				}
			}
		}
		this.card01.SetCard(this.cardTypeList[0]);
		this.card02.SetCard(this.cardTypeList[1]);
		this.card03.SetCard(this.cardTypeList[2]);
	}

	private IEnumerator OnEnableNextFrame()
	{
		Time.timeScale = 0f;
		yield return null;
		float backOnDelay = 0.2f;
		float bannerDelay = 0.3f;
		ShortcutExtensions46.DOColor(this.backImage, new Color(0f, 0f, 0f, 0.56f), backOnDelay).SetUpdate(true);
		ShortcutExtensions46.DOAnchorPosY(this.bannerTrans, 660f, bannerDelay, false).SetUpdate(true).SetEase(Ease.OutBack);
		ShortcutExtensions46.DOAnchorPosX(this.cardTrans01, 380f, 0.3f, false).SetUpdate(true).SetEase(Ease.OutCubic).SetDelay(backOnDelay + bannerDelay).OnComplete(delegate()
		{
			this.TurnCard(this.card01);
		});
		ShortcutExtensions46.DOAnchorPosX(this.cardTrans02, 0f, 0.3f, false).SetUpdate(true).SetEase(Ease.OutCubic).SetDelay(0.15f + backOnDelay + bannerDelay).OnComplete(delegate()
		{
			this.TurnCard(this.card02);
		});
		ShortcutExtensions46.DOAnchorPosX(this.cardTrans03, -380f, 0.3f, false).SetUpdate(true).SetEase(Ease.OutCubic).SetDelay(0.3f + backOnDelay + bannerDelay).OnComplete(delegate()
		{
			this.TurnCard(this.card03);
		});
	}

	private void TurnCard(Card card)
	{
		if (card != null)
		{
			card.TurnCard();
		}
	}

	public void SelectedCard(Card card)
	{
		this.card01.cardButton.enabled = false;
		this.card02.cardButton.enabled = false;
		this.card03.cardButton.enabled = false;
		if (card != this.card01)
		{
			ShortcutExtensions.DOScale(this.card01.transform, 0.8f, 0.3f).SetUpdate(true).SetDelay(0.4f);
			ShortcutExtensions46.DOColor(this.card01.myImage, new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			ShortcutExtensions46.DOColor(this.card01.myMaskImage, new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			ShortcutExtensions46.DOColor(this.card01.insideImage, new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			ShortcutExtensions46.DOColor(this.card01.cardText, myColor.GetColor(214, 171, 87, 0), 0.2f).SetUpdate(true).SetDelay(0.6f);
			ShortcutExtensions46.DOColor(this.card01.emblumImg, myColor.GetColor(214, 171, 87, 0), 0.2f).SetUpdate(true).SetDelay(0.6f);
		}
		if (card != this.card02)
		{
			ShortcutExtensions.DOScale(this.card02.transform, 0.8f, 0.3f).SetUpdate(true).SetDelay(0.4f);
			ShortcutExtensions46.DOColor(this.card02.myImage, new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			ShortcutExtensions46.DOColor(this.card02.myMaskImage, new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			ShortcutExtensions46.DOColor(this.card02.insideImage, new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			ShortcutExtensions46.DOColor(this.card02.cardText, myColor.GetColor(214, 171, 87, 0), 0.2f).SetUpdate(true).SetDelay(0.6f);
			ShortcutExtensions46.DOColor(this.card02.emblumImg, myColor.GetColor(214, 171, 87, 0), 0.2f).SetUpdate(true).SetDelay(0.6f);
		}
		if (card != this.card03)
		{
			ShortcutExtensions.DOScale(this.card03.transform, 0.8f, 0.3f).SetUpdate(true).SetDelay(0.4f);
			ShortcutExtensions46.DOColor(this.card03.myImage, new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			ShortcutExtensions46.DOColor(this.card03.myMaskImage, new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			ShortcutExtensions46.DOColor(this.card03.insideImage, new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			ShortcutExtensions46.DOColor(this.card03.cardText, myColor.GetColor(214, 171, 87, 0), 0.2f).SetUpdate(true).SetDelay(0.6f);
			ShortcutExtensions46.DOColor(this.card03.emblumImg, myColor.GetColor(214, 171, 87, 0), 0.2f).SetUpdate(true).SetDelay(0.6f);
		}
		ShortcutExtensions46.DOAnchorPosY(this.bannerTrans, 1400f, 0.3f, false).SetUpdate(true).SetDelay(0.8f);
		ShortcutExtensions46.DOColor(this.backImage, new Color(0f, 0f, 0f, 0f), 0.2f).SetUpdate(true).SetDelay(1f);
		this.selectedCard = card;
		base.StartCoroutine(this.SelectedCardCoroutine());
		UIManager.Instance.TouchBlockOn();
	}

	private IEnumerator SelectedCardCoroutine()
	{
		yield return new WaitForSecondsRealtime(0.8f);
		this.selectedCard.CardAbility();
		yield return new WaitForSecondsRealtime(0.2f);
		Time.timeScale = 1f;
		UIManager.Instance.ForMoveUIOff();
		this.selectedCard.CardAbility2();
		if (this.selectedCard.cardType != CARDTYPE.HERO)
		{
			GameManager.Instance.MoveStageStart();
		}
		base.gameObject.SetActive(false);
		yield break;
	}

	public Image backImage;

	public RectTransform bannerTrans;

	public Card card01;

	public Card card02;

	public Card card03;

	public RectTransform cardTrans01;

	public RectTransform cardTrans02;

	public RectTransform cardTrans03;

	private List<CARDTYPE> cardTypeList;

	private Card selectedCard;
}
