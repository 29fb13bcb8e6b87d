/*
 * Drives the loading scene. It reads the destination from SceneMgr and loads that scene
 * asynchronously with activation held back, while a DragonBones armature plays "Jump". Once
 * loading reaches 0.9, Update raises _curProgress by one each frame, so activation happens on the
 * 101st frame after that point and the animation stays visible for at least that long.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DragonBones;

public class SceneLoadingCtrl : MonoBehaviour
{
    [SerializeField] UnityArmatureComponent _bone;
  
    AsyncOperation _async;

    int _curProgress = 0;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LoadingScene());
        _bone.gameObject.SetActive(true);
    }


    IEnumerator LoadingScene()
    {
        // Moving this object to last sibling draws it above its siblings.
        transform.SetAsLastSibling();

        string nextScene = SceneMgr.Instance.SceneName;
        // With no destination set, no load starts.
        if (string.IsNullOrEmpty(nextScene))
            yield break;

        
        _async = SceneManager.LoadSceneAsync(nextScene);
        // While activation is held back, Unity stops async progress at 0.9, which is why Update
        // treats 0.9 as done.
        _async.allowSceneActivation = false;
        _bone.animation.Play("Jump");
        
        yield return _async;
    }

    void Update()
    {
        int progress = 0;
        if (_async.progress < 0.9f)
            progress = (int)_async.progress * 100;
        else
        {
            progress = 100;

            if (_curProgress < progress)
                _curProgress++;
            else
            {
                _async.allowSceneActivation = true;
                _bone.gameObject.SetActive(false);
            }
        }
       
    }

       
}
