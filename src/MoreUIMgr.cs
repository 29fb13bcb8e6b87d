/*
 * Drives a slide-in panel of app entries. A button found by name slides the target to local Y 0,
 * and once that tween ends it builds one icon per config entry; the close button slides the target
 * back to Y 1200. Entries come from the JSON config on first access of SpreadUIList and are
 * cached. Clicking an icon matches its GameObject name to an entry and passes that entry's
 * Packname to UI_More.GoToApp.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MoreUIMgr : MonoBehaviour
{
    private List<SpreadUINode> _spreadUIList;

    public List<SpreadUINode> SpreadUIList
    {
        get
        {
            if (_spreadUIList == null)
            {
                SpreadUIData data = ConfigManagerByJson.AnalysisJson<SpreadUIData>("Config/SpreadUIConfig");
                _spreadUIList = data.SpreadUIList;
            }
            return _spreadUIList;
        }
    }

    [SerializeField]
    private GameObject _container;

    [SerializeField]
    private GameObject _goPre;

    [SerializeField]
    private UI_More _uiMore;

    [SerializeField]
    private GameObject _goTarget;

    private Button _btnShow;

    [SerializeField]
    private Button _btnClose;

    // Use this for initialization
    void Start()
    {
       
        // GameObject.Find only returns active objects, so this button must be active in the scene
        // when Start runs.
        _btnShow = GameObject.Find("更多二级").GetComponent<Button>();
        _btnShow.onClick.AddListener(() => {
            Singleton<AudioManager>.Instance.PlayEffect("按钮");
            _goTarget.transform.DOLocalMoveY(0, 0.8f).onComplete = OnShowComplete;
        });

        _btnClose.onClick.AddListener(() => {
            Singleton<AudioManager>.Instance.PlayEffect("按钮");
            _goTarget.transform.DOLocalMoveY(1200, 0.8f);
        });
    }

    private void OnShowComplete()
    {
        // Icons are built only after the first completed show; later shows find children already
        // present and return.
        if (_container.transform.childCount > 0)
        {
            return;
        }
        for (int i = 0; i < SpreadUIList.Count; i++)
        {
            GameObject go = Instantiate(_goPre);
            go.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/" + SpreadUIList[i].Sprite);
            go.transform.SetParent(_container.transform);
            go.transform.localScale = Vector3.one;
            // This name is the key OnBtnClick matches on. Entries should have distinct names,
            // since every matching entry calls GoToApp.
            go.name = SpreadUIList[i].Name;
            EventTriggerListener.Get(go).onClick = OnBtnClick;
        }
    }

    private void OnBtnClick(GameObject go)
    {
        for (int i = 0; i < SpreadUIList.Count; i++)
        {
            if (SpreadUIList[i].Name == go.name)
            {
                Debug.Log("name=====" + SpreadUIList[i].Name);
                Debug.Log("packageName=====" + SpreadUIList[i].Packname);
                _uiMore.GoToApp(SpreadUIList[i].Packname);
            }
        }
    }
}
