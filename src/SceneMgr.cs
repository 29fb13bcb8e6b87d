/*
 * Stores the name of the scene to open next and switches to the "SceneLoading" scene, whose
 * controller reads SceneName and loads it. Each overload does this either at once or after a delay
 * through the WaitToDoSomething singleton: the first waits a fixed 3 seconds, and the second waits
 * the given delayTime.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneMgr : SingletonNormal<SceneMgr>
{
    public string SceneName;
    /// <summary>
    /// 加载下一个场景
    /// </summary>
    /// <param name="sceneName"></param>
    /// <param name="isWait"></param>
    public void LoadNextScene(string sceneName, bool isWait = true)
    {
        if (isWait)
        {
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(3f, () =>
            {
                // SceneName must be set before SceneLoading starts, because the loading controller
                // reads it when it begins.
                SceneName = sceneName;
                SceneManager.LoadScene("SceneLoading");
            });
        }
        else
        {
            SceneName = sceneName;
            SceneManager.LoadScene("SceneLoading");
        }
    }

    /// <summary>
    /// With isWait false, delayTime is ignored and the switch happens at once.
    /// </summary>
    public void LoadNextScene(string sceneName, float delayTime, bool isWait = true)
    {
        if (isWait)
        {
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(delayTime, () =>
            {
                SceneName = sceneName;
                SceneManager.LoadScene("SceneLoading");
            });
        }
        else
        {
            SceneName = sceneName;
            SceneManager.LoadScene("SceneLoading");
        }
    }

}
