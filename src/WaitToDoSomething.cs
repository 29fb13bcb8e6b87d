using System.Collections;
using UnityEngine;

/// <summary>
/// 延时执行：time 秒后调用一次 action（以协程运行在自身物体上，由 SingletonMono 跨场景保留）
/// </summary>
public class WaitToDoSomething : MonoBehaviour
{
    public void WaitForTimeToDo(float time, System.Action action)
    {
        StartCoroutine(WaitAndDo(time, action));
    }

    private IEnumerator WaitAndDo(float time, System.Action action)
    {
        yield return new WaitForSeconds(time);
        action();
    }
}
