using System.Collections;
using UnityEngine;

/// <summary>
/// 手指提示：从一点移动到另一点，告诉玩家往哪里拖
/// </summary>
public class Finger_Tips : Singleton<Finger_Tips>
{
    public void ShowFinger(Vector2 from, Vector2 to, float time, bool isLoop)
    {
        CloseFinger();
        gameObject.SetActive(true);
        StartCoroutine(Move(from, to, time, isLoop));
    }

    private IEnumerator Move(Vector2 from, Vector2 to, float time, bool isLoop)
    {
        do
        {
            for (float t = 0; t < time; t += Time.deltaTime)
            {
                transform.position = Vector3.Lerp(from, to, t / time);
                yield return null;
            }
            transform.position = to;
            yield return null;
        } while (isLoop);
    }

    /// <summary>
    /// 旋转提示：在 pos 处转圈
    /// </summary>
    public void ShowRotateFinger(Vector2 pos)
    {
        CloseFinger();
        gameObject.SetActive(true);
        transform.position = pos;
        StartCoroutine(Rotate(pos));
    }

    private IEnumerator Rotate(Vector2 pos)
    {
        while (true)
        {
            transform.RotateAround(pos, Vector3.forward, 180f * Time.deltaTime);
            yield return null;
        }
    }

    public void CloseFinger()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }
}
