/*
 * Counts eraser hits on stains. Each trigger from an object tagged "ItemCol" hides that object and
 * lowers stainCount. When the count reaches zero, the sprite sr either appears at once or fades in
 * over about one second in Update. Completion dispatches "FINISH_STEP" and then the configurable
 * postFinished message through MessageCenter, and can destroy DestroyObj.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HandlerCollider : MonoBehaviour
{
    //设置擦除干净的数量
    public int stainCount;

    public SpriteRenderer sr;//擦除后渐变出现的图片

    public bool DestroyOnOver;//是否擦除之后隐藏DestroyObj

    public float DestroyDelayTime = 1f;//延迟销毁时间

    public bool IsDestroyImmediate; //直接销毁，并派发完成消息

    public GameObject DestroyObj; //销毁对象

    public string postFinished = string.Empty;//完成橡皮擦功能的消息 

    public string AudioEffect; //完成橡皮擦功能的音效

    private bool brushOver = false; //渐变开始

    // Use this for initialization
    void Start()
    {
        // The reveal sprite starts fully transparent and stays hidden until the stains are
        // cleared.
        sr.material.color = new Color(1, 1, 1, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (brushOver)
        {
            Color c = sr.material.color;
            // Alpha rises by deltaTime each frame, so fading from 0 to 1 takes about one second
            // regardless of frame rate.
            c.a += Time.deltaTime;
            sr.material.color = c;

            Debug.Log(c.a);

            if (c.a >= 1)
            {
                // Clearing the flag before dispatching stops the fade from running on the
                // following frames.
                brushOver = false;
                if (DestroyOnOver)
                {
                    Destroy(DestroyObj, DestroyDelayTime);
                }
                MessageCenter.DispatchMessage("FINISH_STEP", null);
                // DispatchMessage returns early on an empty name, so the default empty
                // postFinished sends nothing.
                MessageCenter.DispatchMessage(postFinished, null);
            }
        }
    }

    //被橡皮碰撞后设置显示未完成的图片
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "ItemCol")
        {
            stainCount -= 1;
            collision.gameObject.SetActive(false);
            // With <= rather than ==, every hit that leaves the count at zero or below enters this
            // branch.
            if (stainCount <= 0)
            {
                if (IsDestroyImmediate)
                {
                    Destroy(DestroyObj);
                    sr.material.color = Color.white;
                    MessageCenter.DispatchMessage("FINISH_STEP", null);
                    MessageCenter.DispatchMessage(postFinished, null);
                }
                else
                {
                    brushOver = true;
                }
                Debug.Log("完成橡皮擦功能");

            }
            // The sound plays on every stain hit, not only the last one.
            if (!string.IsNullOrEmpty(AudioEffect))
            {
                Debug.Log("橡皮擦功能对应音效");
                Singleton<AudioManager>.Instance.PlayEffect(AudioEffect, false);
            }
        }
    }
}
