/*
 * Calls the current Android activity's SendEmail and SendQQMsg methods for contact actions. Both
 * of these, and Back, reset Time.timeScale to 1.
 */
using UnityEngine;

public class UI_ContactUs : MonoBehaviour {

    private AndroidJavaObject ajc;

    // Use this for initialization
    void Start () {
        // The activity handle is fetched once at Start through UnityPlayer.currentActivity.
        // AndroidJavaClass only works on Android, so these calls need an Android build.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        this.ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SendEmail()
    {
        Debug.Log("点击了邮箱");
        string payInfo = PlayerPrefs.GetString("PayInfo");
        if (!string.IsNullOrEmpty(payInfo))
        {
            payInfo = "下面是我的订单信息: " + payInfo;
        }
        ajc.Call("SendEmail", "support@studio.example");

        Time.timeScale = 1;
    }

    public void Back()
    {
        Time.timeScale = 1;
    }

    public void SendQQ()
    {
        ajc.Call("SendQQMsg", "10001");
        Time.timeScale = 1;
    }
}
