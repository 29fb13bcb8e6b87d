/*
 * Holds the Android activity from Start. GoToApp passes the package name it is given to the
 * activity's RateUs method, and GoToApp and Back both reset Time.timeScale to 1.
 */
using UnityEngine;

public class UI_More : MonoBehaviour {

    private AndroidJavaObject ajc;

    // Use this for initialization
    void Start () {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        this.ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void GoToApp(string packageName)
    {
        Debug.Log("点击了更多游戏");
        ajc.Call("RateUs", "", packageName);
        Time.timeScale = 1;
    }

    public void Back()
    {
        Time.timeScale = 1;
    }
}
