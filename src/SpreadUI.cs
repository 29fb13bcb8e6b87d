/*
 * Settings panel with three audio toggles for background music, effects and voice, each routed to
 * AudioManager. It also has Show and Close helpers for any GameObject, and every action plays a
 * click effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpreadUI : MonoBehaviour
{
    public Toggle togBGM;

    public Toggle togEffect;

    public Toggle togVoice;

    // Use this for initialization
    void Start()
    {
        InitTog();
    }

    /// <summary>
    /// Runs once at Start. When a toggle's isOn equals the matching IsMute result, the manager's
    /// OnClick method is called and the toggle is set off. Example: isOn true with effects muted
    /// calls OnClickEffect and clears togEffect, and isOn false with effects unmuted also calls it.
    /// </summary>
    private void InitTog()
    {
        if (togBGM.isOn == Singleton<AudioManager>.Instance.IsMuteBGM())
        {
            Singleton<AudioManager>.Instance.OnClickBGM();
            togBGM.isOn = false;
        }

        if (togEffect.isOn == Singleton<AudioManager>.Instance.IsMuteEffect())
        {
            Singleton<AudioManager>.Instance.OnClickEffect();
            togEffect.isOn = false;
        }

        if (togVoice.isOn == Singleton<AudioManager>.Instance.IsMuteVoice())
        {
            Singleton<AudioManager>.Instance.OnClickVoice();
            togVoice.isOn = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show(GameObject obj)
    {
        Singleton<AudioManager>.Instance.PlayEffect("点击音效2");
        obj.SetActive(true);
    }

    public void Close(GameObject obj)
    {
        Singleton<AudioManager>.Instance.PlayEffect("点击音效2");
        obj.SetActive(false);
    }

    public void OnClickBGM()
    {
        Singleton<AudioManager>.Instance.OnClickBGM();
        Singleton<AudioManager>.Instance.PlayEffect("点击音效2");
    }

    public void OnClickEffect()
    {
        Singleton<AudioManager>.Instance.OnClickEffect();
        Singleton<AudioManager>.Instance.PlayEffect("点击音效2");
    }

    public void OnClickVoice()
    {
        Singleton<AudioManager>.Instance.OnClickVoice();
        Singleton<AudioManager>.Instance.PlayEffect("点击音效2");
    }
}
