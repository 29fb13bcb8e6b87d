/*
 * Steps a colouring sequence: every FINISH_STEP message waits one second, then activates the next
 * of four colour objects and moves the drag hint down. The fifth message ends colouring, removes
 * _goColor and _goZhiTong after a second and shows the wing-cutting object two seconds later.
 */
using Battlehub.Dispatcher;
using UnityEngine;

public class MakeTheBeesMgr : MonoBehaviour
{
	[SerializeField] private GameObject[] _goColors;
	[SerializeField] private GameObject _goZhiTong;
	[SerializeField] private GameObject _goColor;
	[SerializeField] private GameObject _goCutWing;
	private int _index;

	private float _tipsY = 3;

	private void Awake()
	{
		MessageCenter.AddMsgListener("FINISH_STEP", OnFinishStep);
	}

	private void OnDestroy()
	{
		MessageCenter.RemoveMsgListener("FINISH_STEP", OnFinishStep);
	}

	void Start()
	{
		Debug.Log("做蜜蜂提示音1");
		VoiceManager.Instance.PlayVoices("做蜜蜂1");
		Singleton<Finger_Tips>.Instance.ShowRotateFinger(Vector2.zero);
	}

	void OnFinishStep(MessageEntity msgEntity)
	{
		SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1f, () =>
		{
			if (_index >= 4)
			{
				Debug.Log("涂完颜色");
				MessageCenter.DispatchMessage("ShowGameOverEffect");
				Destroy(_goColor, 1f);
				Destroy(_goZhiTong, 1f);

				SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2f, () =>
				{
					_goCutWing.SetActive(true);
				});
			}
			else
			{
				_goColors[_index].SetActive(true);
				SetFingerTips();
				_index++;
			}
		});
	}

	void SetFingerTips()
	{
		Singleton<Finger_Tips>.Instance.ShowFinger(new Vector2(-1.8f, _tipsY), new Vector2(1.8f, _tipsY), 1.5f, true);
		// Each hint sits 2 lower than the last: y = 3, 1, -1, -3 for the four colours.
		_tipsY -= 2;
	}
}
