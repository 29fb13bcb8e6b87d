/*
 * Counts FinishSewing messages: the first reveals _cutRight, and the second shows both wings,
 * triggers the end effect, asks for the next scene and starts fading _sr in.
 */
using Battlehub.Dispatcher;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CutWingMgr : MonoBehaviour
{
	[SerializeField] private GameObject _cutRight;
	[SerializeField] private SpriteRenderer _sr;
	[SerializeField] private GameObject _wingLeft;
	[SerializeField] private GameObject _wingRight;
	private bool _isBrushOver;
	private int _count;

	private void Awake()
	{
		MessageCenter.AddMsgListener("FinishSewing", OnFinishSewing);
	}

	private void OnDestroy()
	{
		MessageCenter.RemoveMsgListener("FinishSewing", OnFinishSewing);
	}

	void Start()
	{
	}

	void OnFinishSewing(MessageEntity msgEntity)
	{
		_cutRight.SetActive(true);

		_count++;
		if (_count >= 2)
		{
			Debug.Log("剪翅膀完成");
			_isBrushOver = true;
			_wingLeft.SetActive(true);
			_wingRight.SetActive(true);
			MessageCenter.DispatchMessage("ShowGameOverEffect");
			SingletonNormal<SceneMgr>.Instance.LoadNextScene("拼蜜蜂",true);
		}
	}

	private void Update()
	{
		if (_isBrushOver)
		{
			var color = _sr.material.color;

			// Alpha rises one unit per second, so from 0 it reaches 1 in about a second, then the
			// fade stops.
			color.a += Time.deltaTime;
			_sr.material.color = color;

			if (color.a >= 1)
			{
				_isBrushOver = false;
			}
		}
	}
}
