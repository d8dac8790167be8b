/*
 * Plays a fan-out transition each time the object is enabled: every descendant starts rotated to
 * -90 degrees, ChangeOn staggers them open, and two seconds later ChangeOff folds them back and
 * deactivates the object. Index 0 of myChildren is the object's own transform, so every loop
 * starts at 1.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class MainSceneChange : MonoBehaviour
{
	public Transform[] myChildren;

	public bool isChangeOnOver = false;
	public bool isChangeOffOver = false;

	private void Awake()
	{
		myChildren = GetComponentsInChildren<Transform>();

		for (int i = 1; i < myChildren.Length; i++)
		{
			myChildren[i].localRotation = Quaternion.Euler(0, 0, -90);
		}
	}

	private void OnEnable()
	{
		isChangeOnOver = false;
		isChangeOffOver = false;
		StartCoroutine(ChangeOnThenOff());
	}

	public void ChangeOn()
	{
		for (int i = 1; i < myChildren.Length; i++)
		{
			myChildren[i].localRotation = Quaternion.Euler(0, 0, -90);

			// Angles drop 23.33 degrees per index from 160, while the delay grows and the duration
			// shrinks by 0.1 s, so all tweens end at 1.2 s; for example, i=3 aims at 113.3 after
			// 0.2 s over 1.0 s.
			float angle = 160 - (i - 1) * 23.3333f;

			if (i == (myChildren.Length - 1))
			{
				myChildren[i].DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angle), 1.2f - (i - 1) * 0.1f).SetEase(Ease.OutQuad).SetDelay((i - 1) * 0.1f).OnComplete(() => { isChangeOnOver = true; });
			}
			else
			{
				myChildren[i].DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angle), 1.2f - (i - 1) * 0.1f).SetEase(Ease.OutQuad).SetDelay((i - 1) * 0.1f);
			}
		}
	}

	IEnumerator ChangeOnThenOff()
	{
		ChangeOn();
		yield return new WaitForSeconds(2f);
		ChangeOff();
	}

	public void ChangeOff()
	{
		for (int i = (myChildren.Length - 1); i >= 1; i--)
		{
			float angle = 270f;
			int reverse = (myChildren.Length - i);

			// Index 1 finishes last, so only its callback marks the fold as over and deactivates
			// the object.
			if (i == 1)
			{
				myChildren[i].DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angle), 1.2f - (reverse - 1) * 0.1f).SetDelay((reverse - 1) * 0.1f).OnComplete(() => { ChangeOffOver(); });
			}
			else
			{
				myChildren[i].DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angle), 1.2f - (reverse - 1) * 0.1f).SetDelay((reverse - 1) * 0.1f);
			}
		}
	}

	private void ChangeOffOver()
	{
		isChangeOffOver = true;
		this.gameObject.SetActive(false);
	}
}
