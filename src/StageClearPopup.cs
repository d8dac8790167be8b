/*
 * Shows a three-card reward choice when a stage is cleared. On enable it draws three distinct card
 * types, with the range of allowed types depending on score and chance, then pauses game time and
 * slides the cards in on unscaled time. Picking a card fades out the other two and hides the
 * banner and backdrop. A coroutine then runs the chosen card's abilities, restores time, and
 * deactivates the popup.
 */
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
		// Awake runs before the first OnEnable, so the list exists when OnEnable first fills it.
		cardTypeList = new List<CARDTYPE>();
	}

	private void OnEnable()
	{
		// Clearing on every enable makes a reopened popup draw a new set instead of reusing the
		// previous three.
		cardTypeList.Clear();
		cardTrans01.anchoredPosition3D = new Vector3(-1200f, 0f, 0f);
		cardTrans02.anchoredPosition3D = new Vector3(-1580f, 0f, 0f);
		cardTrans03.anchoredPosition3D = new Vector3(-1960f, 0f, 0f);
		bannerTrans.anchoredPosition3D = new Vector3(0f, 1400f, 0f);
		StartCoroutine(OnEnableNextFrame());
		backImage.color = new Color(0f, 0f, 0f, 0f);
		int count = 0;
		CARDTYPE cardType;
		// At score 6 or below, all five type values 0 to 4 are allowed. Each loop redraws until
		// three distinct types are collected, which needs at least three allowed values.
		if ((int)GameManager.Instance.SCORE <= 6)
		{
			while (count < 3)
			{
				cardType = (CARDTYPE)UnityEngine.Random.Range(0, 5);
				if (!cardTypeList.Contains(cardType))
				{
					cardTypeList.Add(cardType);
					count++;
				}
			}
		}
		else
		{
			// Above score 6, a float roll in 0 to 100 that is 15 or less limits draws to values 0
			// to 3, because the integer Range upper bound is exclusive.
			float chance = UnityEngine.Random.Range(0f, 100f);
			if (chance <= 15f)
			{
				while (count < 3)
				{
					cardType = (CARDTYPE)UnityEngine.Random.Range(0, 4);
					if (!cardTypeList.Contains(cardType))
					{
						cardTypeList.Add(cardType);
						count++;
					}
				}
			}
			else
			{
				while (count < 3)
				{
					cardType = (CARDTYPE)UnityEngine.Random.Range(0, 5);
					if (!cardTypeList.Contains(cardType))
					{
						cardTypeList.Add(cardType);
						count++;
					}
				}
			}
		}
		// The list order is the order of the three cards, so cardTypeList[0] goes to card01.
		card01.SetCard(cardTypeList[0]);
		card02.SetCard(cardTypeList[1]);
		card03.SetCard(cardTypeList[2]);
	}

	private IEnumerator OnEnableNextFrame()
	{
		// Time is frozen here, so every tween in this popup uses SetUpdate(true) to run on
		// unscaled time.
		Time.timeScale = 0f;
		yield return null;
		float backOnDelay = 0.2f;
		float bannerDelay = 0.3f;
		backImage.DOColor(new Color(0f, 0f, 0f, 0.56f), backOnDelay).SetUpdate(true);
		bannerTrans.DOAnchorPosY(660f, bannerDelay).SetUpdate(true).SetEase(Ease.OutBack);
		// The cards start 0.5s, 0.65s and 0.8s after the backdrop (0.2s) plus banner (0.3s). Each
		// card flips when its own slide finishes.
		cardTrans01.DOAnchorPosX(380f, 0.3f).SetUpdate(true).SetEase(Ease.OutCubic).SetDelay(backOnDelay + bannerDelay).OnComplete(() =>
		{
			TurnCard(card01);
		});
		cardTrans02.DOAnchorPosX(0f, 0.3f).SetUpdate(true).SetEase(Ease.OutCubic).SetDelay(0.15f + backOnDelay + bannerDelay).OnComplete(() =>
		{
			TurnCard(card02);
		});
		cardTrans03.DOAnchorPosX(-380f, 0.3f).SetUpdate(true).SetEase(Ease.OutCubic).SetDelay(0.3f + backOnDelay + bannerDelay).OnComplete(() =>
		{
			TurnCard(card03);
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
		// Disabling all three buttons first stops a second pick during the roughly one-second
		// exit.
		card01.cardButton.enabled = false;
		card02.cardButton.enabled = false;
		card03.cardButton.enabled = false;
		if (card != card01)
		{
			// Unchosen cards shrink at 0.4s and fade out at 0.6s.
			card01.transform.DOScale(0.8f, 0.3f).SetUpdate(true).SetDelay(0.4f);
			card01.myImage.DOColor(new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			card01.myMaskImage.DOColor(new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			card01.insideImage.DOColor(new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			card01.cardText.DOColor(myColor.GetColor(214, 171, 87, 0), 0.2f).SetUpdate(true).SetDelay(0.6f);
			card01.emblumImg.DOColor(myColor.GetColor(214, 171, 87, 0), 0.2f).SetUpdate(true).SetDelay(0.6f);
		}
		if (card != card02)
		{
			card02.transform.DOScale(0.8f, 0.3f).SetUpdate(true).SetDelay(0.4f);
			card02.myImage.DOColor(new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			card02.myMaskImage.DOColor(new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			card02.insideImage.DOColor(new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			card02.cardText.DOColor(myColor.GetColor(214, 171, 87, 0), 0.2f).SetUpdate(true).SetDelay(0.6f);
			card02.emblumImg.DOColor(myColor.GetColor(214, 171, 87, 0), 0.2f).SetUpdate(true).SetDelay(0.6f);
		}
		if (card != card03)
		{
			card03.transform.DOScale(0.8f, 0.3f).SetUpdate(true).SetDelay(0.4f);
			card03.myImage.DOColor(new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			card03.myMaskImage.DOColor(new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			card03.insideImage.DOColor(new Color(1f, 1f, 1f, 0f), 0.2f).SetUpdate(true).SetDelay(0.6f);
			card03.cardText.DOColor(myColor.GetColor(214, 171, 87, 0), 0.2f).SetUpdate(true).SetDelay(0.6f);
			card03.emblumImg.DOColor(myColor.GetColor(214, 171, 87, 0), 0.2f).SetUpdate(true).SetDelay(0.6f);
		}
		// The banner leaves at 0.8s, and the backdrop clears at 1.0s, when the coroutine resumes
		// time.
		bannerTrans.DOAnchorPosY(1400f, 0.3f).SetUpdate(true).SetDelay(0.8f);
		backImage.DOColor(new Color(0f, 0f, 0f, 0f), 0.2f).SetUpdate(true).SetDelay(1f);
		selectedCard = card;
		StartCoroutine(SelectedCardCoroutine());
		UIManager.Instance.TouchBlockOn();
	}

	private IEnumerator SelectedCardCoroutine()
	{
		// Realtime waits are needed because timeScale is still 0. The first ability fires at 0.8s,
		// matching the banner exit.
		yield return new WaitForSecondsRealtime(0.8f);
		selectedCard.CardAbility();
		yield return new WaitForSecondsRealtime(0.2f);
		Time.timeScale = 1f;
		UIManager.Instance.ForMoveUIOff();
		selectedCard.CardAbility2();
		// A HERO pick skips starting the stage move.
		if (selectedCard.cardType != CARDTYPE.HERO)
		{
			GameManager.Instance.MoveStageStart();
		}
		// Deactivating lets the next OnEnable reset positions and draw new cards.
		gameObject.SetActive(false);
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
