/*
 * A lamp that LightsOn switches on, showing both lights and playing TurnOn; clicking it while lit
 * switches it off, plays TurnOff, sends AllLightTurnOff and closes the touch hint.
 */
using Battlehub.Dispatcher;
using DragonBones;
using UnityEngine;

public class SheepLampCtrl : MonoBehaviour
{
	[SerializeField] private GameObject _light1;
	[SerializeField] private GameObject _light2;
	private UnityArmatureComponent _bone;
	private bool _isLightOn;

	// Use this for initialization
	void Awake()
	{
		MessageCenter.AddMsgListener("LightsOn", OnLightsOn);
	}

	private void OnDestroy()
	{
		MessageCenter.RemoveMsgListener("LightsOn", OnLightsOn);
	}

	// Use this for initialization
	void Start () 
	{
		_bone = GetComponentInChildren<UnityArmatureComponent>();
	}
	
	void OnLightsOn(MessageEntity msgEntity)
	{
		_light1.SetActive(true);
		_light2.SetActive(true);
		
		_bone.animation.Play("TurnOn", 1);

		_isLightOn = true;

		// Only the lamp with this name shows the touch hint.
		if (this.gameObject.name == "绵羊灯")
		{
			Singleton<Tips_Touch>.Instance.ShowFinger(gameObject.transform.position, 0f);
		}
	}

	void OnMouseDown()
	{
		if (!_isLightOn)
		{
			return;
		}
		_light1.SetActive(false);
		_light2.SetActive(false);
		_bone.animation.Play("TurnOff", 1);
		
		MessageCenter.DispatchMessage("AllLightTurnOff");

		// Clearing the flag lets each lamp send AllLightTurnOff once per LightsOn.
		_isLightOn = false;
		
		Singleton<Tips_Touch>.Instance.Close();
	}
}
