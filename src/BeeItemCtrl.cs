/*
 * Drives one draggable bee piece: pressing shows the hint sprites and lifts the piece ten sorting
 * layers, and touching one of its Targets locks it under that target, tweens it into place, then
 * reports FinishOne and plays the success sound. Releasing hides the hints and plays the fail
 * sound when IsFail is set.
 */
using Battlehub.Dispatcher;
using DG.Tweening;
using UnityEngine;

public class BeeItemCtrl : ItemCtrlBase
{
	public GameObject[] Tips;
	private Color _color;
	private SpriteRenderer _curSp;

	protected override void Start()
	{
		_originPos = transform.localPosition;
		_isCanMove = true;

		// Only the piece with this object name shows the drag hint, pointing at its first target.
		if (this.gameObject.name == "蜜蜂触角")
		{
			Singleton<Finger_Tips>.Instance.ShowFinger(transform.position, Targets[0].transform.position, 1.5f, true);
		}
	}

	void OnMouseDown()
	{
		if (!_isCanMove)
		{
			return;
		}

		SetTips(1);
		_curSp = transform.GetComponent<SpriteRenderer>();
		if (_curSp != null)
		{
			_curSp.sortingOrder += 10;
		}
	}

	protected override void OnMouseUp()
	{
		base.OnMouseUp();

		SetTips(0);

		if (!_isCanMove)
		{
			return;
		}

		if (IsFail)
		{
			Debug.Log("拼蜜蜂错误音效");
			Singleton<AudioManager>.Instance.PlayEffect(FailAE, false);
		}

		// Only reached while still movable; a placed piece already undid its +10 in the trigger.
		if (_curSp != null)
		{
			_curSp.sortingOrder -= 10;
		}
	}

	protected override void OnTriggerEnter2D(Collider2D collision)
	{
		for (int i = 0; i < Targets.Length; i++)
		{
			if (collision.gameObject == Targets[i])
			{
				// Both colliders are disabled so the piece cannot match again or be dragged back.
				Targets[i].GetComponent<Collider2D>().enabled = false;
				GetComponent<Collider2D>().enabled = false;
				_isCanMove = false;
				
				transform.SetParent(Targets[i].transform);
				
				var targetPos = collision.transform.position + Offset;
				transform.DOMove(targetPos, .5f).onComplete = OnMoveComplete;

				if (Singleton<Finger_Tips>.Instance != null)
				{
					Singleton<Finger_Tips>.Instance.CloseFinger();
				}

				IsFail = false;

				if (_curSp != null)
				{
					_curSp.sortingOrder -= 10;
				}
			}
			else
			{
				IsFail = true;
			}
		}
	}

	void OnMoveComplete()
	{
		MessageCenter.DispatchMessage("FinishOne");

		Debug.Log("拼蜜蜂正确音效");
		Singleton<AudioManager>.Instance.PlayEffect(AudioEffect, false);
	}

	void SetTips(float colorA)
	{
		for (int i = 0; i < Tips.Length; i++)
		{
			// _color is scratch space; only alpha changes, so 1 shows and 0 hides every tip.
			_color = Tips[i].GetComponent<SpriteRenderer>().color;
			_color.a = colorA;
			Tips[i].GetComponent<SpriteRenderer>().color = _color;
		}
	}
}
