/*
 * A component that persists across scene loads and asks the current Android activity to show an ad
 * through a Java method call. The request is gated by isShowAd, and also by the moment in
 * strDateTime when isDelay is set. Awake keeps the first instance and removes duplicates.
 */
using System;
using UnityEngine;

public class UI_ShowAd : Singleton<UI_ShowAd>
{
    public bool isShowAd = true;//是否弹出广告
    private AndroidJavaObject ajc;
    private string strDateTime = "2018-08-21 20:00:00";  //指定日期时间

    private void Awake()
    {
        // Instance returns the first UI_ShowAd found, so a second copy, such as one from a
        // reloaded scene, sees a different object and removes itself.
        if (Singleton<UI_ShowAd>.Instance.gameObject != gameObject)
        {
            DestroyObject(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }
    void Start()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Show(bool isDelay)
    {
        if (!isShowAd)
        {
            Debug.Log("已禁止广告");
            return;
        }

        Debug.Log("这里弹出广告");
        
        if (isDelay)
        {
            //指定日期和当前日期比较 
            DateTime dt = System.Convert.ToDateTime(strDateTime);
            // Compare is positive while the stored moment is still ahead of the current time, and
            // the delayed request is dropped until it passes.
            int result = DateTime.Compare(dt, DateTime.Now);
            if (result > 0)
            {
                return;
            }
        }

        Debug.Log("弹插屏");

            //调用Java方法  
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
            ajc.Call("ShowOppoAD");
    }
}
