/*
 * Counts FinishOne messages from placed bee pieces and, at six, reveals the body, shrinks the head
 * to 0.6 and moves it to (0, 2.3) over 1.5 s. The head is then parented to the body, which flies
 * up to y = 10 over 2 s before the next scene loads.
 */
using Battlehub.Dispatcher;
using DG.Tweening;
using UnityEngine;

public class BeePuzzleMgr : MonoBehaviour
{
	
	[SerializeField] private GameObject _beeHead;
	[SerializeField] private GameObject _beeBody;
	private int _count;

	void Awake()
	{
		MessageCenter.AddMsgListener("FinishOne", OnFinishOne);
	}

	private void OnDestroy()
	{
		MessageCenter.RemoveMsgListener("FinishOne", OnFinishOne);
	}

	void OnFinishOne(MessageEntity msgEntity)
	{
		_count++;
		if (_count >= 6)
		{
			Debug.Log("拼好蜜蜂头部");
			_beeBody.SetActive(true);

			_beeHead.transform.DOScale(0.6f, 1.5f);
			_beeHead.transform.DOMove(new Vector3(0, 2.3f, 0), 1.5f).onComplete = OnHeadMoveComplete;
		}
	}

	void OnHeadMoveComplete()
	{
		// Parenting first makes the head travel with the body.
		_beeHead.transform.SetParent(_beeBody.transform);
		_beeBody.transform.DOMoveY(10, 2).onComplete = OnBodyMoveComplete;
		MessageCenter.DispatchMessage("ShowGameOverEffect", new MessageEntity("TheLastStep"));
	}

	void OnBodyMoveComplete()
	{
		Debug.Log("蜜蜂飞走，关卡结束");
		SingletonNormal<SceneMgr>.Instance.LoadNextScene("保护蜜蜂",true);
	}
}
