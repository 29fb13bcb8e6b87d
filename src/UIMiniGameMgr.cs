/*
 * Each of three serialized buttons plays a click effect, then asks SceneMgr to load a different
 * mini-game scene by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMiniGameMgr : MonoBehaviour {
    [SerializeField]
    private Button _btnGame1;

    [SerializeField]
    private Button _btnGame2;

    [SerializeField]
    private Button _btnGame3;

    // Use this for initialization
    void Start () {
        _btnGame1.onClick.AddListener(() => {
            Singleton<AudioManager>.Instance.PlayEffect("点击音效2");
            // Unlike the call in PotatoesMgr, this uses SceneMgr's one-argument form.
            SingletonNormal<SceneMgr>.Instance.LoadNextScene("寿司迷宫");
        });

        _btnGame2.onClick.AddListener(() => {
            Singleton<AudioManager>.Instance.PlayEffect("点击音效2");
            SingletonNormal<SceneMgr>.Instance.LoadNextScene("SuperRotater");
        });
        _btnGame3.onClick.AddListener(() => {
            Singleton<AudioManager>.Instance.PlayEffect("点击音效2");
            SingletonNormal<SceneMgr>.Instance.LoadNextScene("ShotGame");
        });
    }
}
