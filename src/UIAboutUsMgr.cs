/*
 * Wires three buttons at Start. One button found by name opens an external web page, another found
 * by name shows the scroll panel, and the serialized close button hides that panel. Each plays a
 * button sound first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAboutUsMgr : MonoBehaviour
{

    private Button _btnAboutUs;

    private Button _btnXieYi;
    [SerializeField]
    private Button _btnClose;

    [SerializeField]
    private GameObject _goScroll;

    // Use this for initialization
    void Start()
    {
        // Both buttons are looked up by name, so those objects must be active in the scene at
        // Start.
        _btnAboutUs = GameObject.Find("关于我们").GetComponent<Button>();
        _btnXieYi = GameObject.Find("隐私协议").GetComponent<Button>();
        _btnAboutUs.onClick.AddListener(() => {
            Singleton<AudioManager>.Instance.PlayEffect("按钮");
            Application.OpenURL("http://dranorens.com/");
        });
        _btnXieYi.onClick.AddListener(() => {
            Singleton<AudioManager>.Instance.PlayEffect("按钮");
            _goScroll.SetActive(true);

        });

        _btnClose.onClick.AddListener(() => {
            Singleton<AudioManager>.Instance.PlayEffect("按钮");
            _goScroll.SetActive(false);
        });
    }


}
