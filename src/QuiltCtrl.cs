/*
 * A draggable quilt that stays put until AllQuiltDrop, which records its dropped position as the
 * origin and enables dragging. Dropping it on Target parents it there, unfolds it and slides it to
 * Offset; when the slide ends it reports FinishOne with key Quilt and FoldQuilt with RoleName,
 * then plays After and the success sound.
 */
using Battlehub.Dispatcher;
using DG.Tweening;
using DragonBones;
using UnityEngine;

public class QuiltCtrl : MoveToTarget_Base
{
	public string RoleName;
	private UnityArmatureComponent _bone;

	private void Awake()
	{
		MessageCenter.AddMsgListener("AllQuiltDrop", OnAllQuiltDrop);
	}

	private void OnDestroy()
	{
		MessageCenter.RemoveMsgListener("AllQuiltDrop", OnAllQuiltDrop);
	}

	void OnAllQuiltDrop(MessageEntity msgEntity)
	{
		_originPos = transform.localPosition;
		_originScale = transform.localScale;
		_isCanMove = true;
	}

	protected override void Start()
	{
		_bone = GetComponentInChildren<UnityArmatureComponent>();
	}

	protected override void OnMouseDown()
	{
		if (!_isCanMove)
		{
			return;
		}
		
		_bone.sortingOrder += 10;
	}

	protected override void OnMouseUp()
	{
		base.OnMouseUp();
		
		if (!_isCanMove)
		{
			return;
		}
		
		// A quilt already placed returned above, since the trigger both disabled moving and undid
		// the +10.
		_bone.sortingOrder -= 10;

		if (_isFail)
		{
			Debug.Log("被子错误音效");
			Singleton<AudioManager>.Instance.PlayEffect(FailAE, false);
		}
	}

	protected override void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject == Target)
		{
			Debug.Log("摆的音效");

			transform.SetParent(Target.transform);
			transform.DOLocalMove(Offset, 0.3f).onComplete = OnMoveComplete;
			_bone.animation.Play("Unfold", 1);
			_isCanMove = false;
			_bone.sortingOrder -= 10;

			if (Singleton<Finger_Tips>.Instance != null)
			{
				Singleton<Finger_Tips>.Instance.CloseFinger();
			}

			_isFail = false;
		}
		else
		{
			_isFail = true;
		}
	}

	void OnMoveComplete()
	{
		MessageCenter.DispatchMessage("FinishOne", new MessageEntity("Quilt"));
		// RoleName must equal the sleeping role's GameObject name, because that is the key the
		// role compares.
		MessageCenter.DispatchMessage("FoldQuilt", new MessageEntity(RoleName));
		_bone.animation.Play("After", 1);
		
		Debug.Log("被子正确音效");
		Singleton<AudioManager>.Instance.PlayEffect(AudioEffect, false);
	}
}
