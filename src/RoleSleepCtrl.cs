/*
 * A draggable role that plays Lift while held and Idle when released; dropping it on Target
 * parents it there and slides it to Offset, then it reports FinishOne with key Role, plays Sleepy
 * and the success sound. A FoldQuilt message whose key equals this object's name plays its sleep
 * animation, which uses a different name for one particular role.
 */
using Battlehub.Dispatcher;
using DG.Tweening;
using DragonBones;
using UnityEngine;

public class RoleSleepCtrl : MoveToTarget_Base
{
	private UnityArmatureComponent _bone;

	private void Awake()
	{
		MessageCenter.AddMsgListener("FoldQuilt", OnFoldQuilt);
	}

	private void OnDestroy()
	{
		MessageCenter.RemoveMsgListener("FoldQuilt", OnFoldQuilt);
	}

	void OnFoldQuilt(MessageEntity msgEntity)
	{
		// Every role receives each FoldQuilt message, so the key filters it to one.
		if (msgEntity.Key == this.gameObject.name)
		{
			if (this.gameObject.name == "浣熊")
			{
				_bone.animation.Play("newAnimation", 1);
			}
			else
			{
				_bone.animation.Play("Sleep", 1);
			}
		}
	}

	protected override void Start()
	{
		_originPos = transform.localPosition;
		_originScale = transform.localScale;
		_isCanMove = true;
		_bone = GetComponentInChildren<UnityArmatureComponent>();

		// Only the role with this name shows the drag hint toward its target.
		if (this.gameObject.name == "兔子")
		{
			Singleton<Finger_Tips>.Instance.ShowFinger(transform.position, Target.transform.position, 1f, true);
		}
	}

	protected override void OnMouseDown()
	{
		if (!_isCanMove)
		{
			return;
		}
		
		_bone.animation.Play("Lift", -1);
	}

	protected override void OnMouseUp()
	{
		base.OnMouseUp();
		if (!_isCanMove)
		{
			return;
		}
		
		if (_isCanMove)
		{
			_bone.animation.Play("Idle", -1);
		}

		if (_isFail)
		{
			Debug.Log("午睡宝宝位置错误音效");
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
			// Clearing _isCanMove makes later presses and releases return before changing the
			// animation.
			_isCanMove = false;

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
		MessageCenter.DispatchMessage("FinishOne", new MessageEntity("Role"));
		_bone.animation.Play("Sleepy", -1);
		Debug.Log("午睡宝宝位置正确音效");
		Singleton<AudioManager>.Instance.PlayEffect(AudioEffect, false);
	}
}
