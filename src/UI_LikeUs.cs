/*
 * Like/dislike prompt: LikeUs calls the Android activity's RateUs method with a fixed package
 * name. Both choices reset Time.timeScale to 1.
 */
using UnityEngine;

public class UI_LikeUs : MonoBehaviour {

    private AndroidJavaObject ajc;

    // Use this for initialization
    void Start () {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        this.ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void LikeUs()
    {
        ajc.Call("RateUs", "", "com.DranoRen.Kindergarten.mi");
        Time.timeScale = 1;
    }

    public void DontLikeUs()
    {
        Time.timeScale = 1;
    }
    // Update is called once per frame
    void Update () {
		
	}
}
