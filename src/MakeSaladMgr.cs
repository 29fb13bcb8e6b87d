/*
 * Plays the opening voice and, on each FinishOne message, activates the next object in _goItems in
 * array order.
 */
using Battlehub.Dispatcher;
using DG.Tweening;
using UnityEngine;

public class MakeSaladMgr : MonoBehaviour
{
	[SerializeField] private GameObject[] _goItems;
	private int _index;

	private void Awake()
	{
		MessageCenter.AddMsgListener("FinishOne", OnFinishOne);
	}

	private void OnDestroy()
	{
		MessageCenter.RemoveMsgListener("FinishOne", OnFinishOne);
	}

	void Start()
	{
		Debug.Log("土豆沙拉提示音1");
		VoiceManager.Instance.PlayVoices("土豆沙拉1");
	}

	void OnFinishOne(MessageEntity msgEntity)
	{
		if (_index >= _goItems.Length)
		{
		}
		else
		{
			_goItems[_index].SetActive(true);
			
		}

		// Messages beyond the array's length change nothing visible but still advance the index.
		_index++;
	}
}
