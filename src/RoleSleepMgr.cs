/*
 * Runs the nap level as a chain of counters fed by messages. Four FinishOne Role messages drop the
 * quilts one at a time; each FinishOne Quilt counts down and enables the next quilt's collider,
 * and at zero the room darkens, the moon lamp rises and LightsOn is sent. Four AllLightTurnOff
 * messages bring in the mosquito, and three MosquitoDie messages stop the lullaby, show the end
 * effect and, 2.5 s later, request the closing animation.
 */
using Battlehub.Dispatcher;
using DG.Tweening;
using UnityEngine;

public class RoleSleepMgr : MonoBehaviour
{
	[SerializeField] private GameObject _darkMask;
	[SerializeField] private GameObject _moonLight;
	[SerializeField] private GameObject _mosquito;
	[SerializeField] private GameObject[] _quilts;
	private int _count;
	private int _index;
	private float _pointPos;
	private int _lightCount = 4;
	private int _mosquitoCount = 3;

	private static System.Action cc;
	// Use this for initialization
	void Awake()
	{
		MessageCenter.AddMsgListener("FinishOne", OnFinishOne);
		MessageCenter.AddMsgListener("AllLightTurnOff", OnAllLightTurnOff);
		MessageCenter.AddMsgListener("MosquitoDie", OnMosquitoDie);
	}

	private void OnDestroy()
	{
		MessageCenter.RemoveMsgListener("FinishOne", OnFinishOne);
		MessageCenter.RemoveMsgListener("AllLightTurnOff", OnAllLightTurnOff);
		MessageCenter.RemoveMsgListener("MosquitoDie", OnMosquitoDie);
	}

	void Start () 
	{
		Debug.Log("午休提示音1");
		VoiceManager.Instance.PlayVoices("午休1");
	}

	void OnFinishOne(MessageEntity msgEntity)
	{
		if (msgEntity.Key == "Role")
		{
			_count++;
			if (_count >= 4)
			{
				QuiltDrop();
			}
		}

		if (msgEntity.Key == "Quilt")
		{
			// _count reuses the role tally: with four quilts, placing them takes it from 4 to 0,
			// enabling quilts[2], [1], [0] in turn, so quilts become draggable from last to first.
			_count--;
			if (_count <= 0)
			{
				_darkMask.SetActive(true);
				_moonLight.transform.DOLocalMoveY(3.6f, 0.5f);
				_moonLight.GetComponentInChildren<DragonBones.UnityArmatureComponent>().animation.Play("On", -1);

				MessageCenter.DispatchMessage("LightsOn");
				
				Debug.Log("月亮灯音效");
				Singleton<AudioManager>.Instance.PlayEffect("催眠曲背景", false);
			}
			else
			{
				SetQuiltCol(_count);
			}
		}
	}

	void OnAllLightTurnOff(MessageEntity msgEntity)
	{
		_lightCount--;
		if (_lightCount <= 0)
		{
			_darkMask.GetComponent<SpriteRenderer>().sortingOrder = 18;
			_mosquito.SetActive(true);
		}
	}
	void OnMosquitoDie(MessageEntity msgEntity)
	{
		_mosquitoCount--;
		if (_mosquitoCount <= 0)
		{
			Debug.Log("停止月亮灯音效");
			Singleton<AudioManager>.Instance.StopEffect("催眠曲背景");
			Debug.Log("睡眠关卡完成");
			MessageCenter.DispatchMessage("ShowGameOverEffect");

			SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2.5f, () =>
			{
				Debug.Log("播放教育漫画");
				MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM");
			});
		}
	}
	void QuiltDrop()
	{
		if (_index >= _quilts.Length)
		{
			Debug.Log("全部被子落下");
			MessageCenter.DispatchMessage("AllQuiltDrop");
			// Only the last quilt is enabled and hinted first.
			SetQuiltCol(_index);
			Singleton<Finger_Tips>.Instance.ShowFinger(
				_quilts[_index-1].transform.position, _quilts[_index-1].GetComponent<QuiltCtrl>().Target.transform.position, 1f, true);
			return;
		}

		// Each quilt drops to a local y 0.5 higher than the previous one (0, 0.5, 1, ...), then
		// the method calls itself after the 0.5 s tween.
		_quilts[_index].transform.DOLocalMoveY(_pointPos, 0.5f);
		
		SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () =>
		{
			_index++;
			_pointPos += 0.5f;
			QuiltDrop();
		});
	}

	void SetQuiltCol(int index)
	{
		_quilts[index-1].GetComponent<Collider2D>().enabled = true;
	}
}
