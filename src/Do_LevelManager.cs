/*
 * Holds the level roots, activates the saved one and moves between levels, returning objects to
 * their starting places. ResetLevel records each child's world position for the active level, and
 * AgainLevel restores those positions, reactivates the children, picks a new background and resets
 * the target count and dumbbell. Targets report to Addtargetcount. When the count reaches zero,
 * the clear panel opens, the time bar stops and the dumbbell halts. The level index persists in
 * PlayerPrefs under "Do_Level".
 */
using UnityEngine;
using UnityEngine.UI;

public class Do_LevelManager : MonoBehaviour
{
    public GameObject[] Do_Level;
    public int index;
    /// <summary>
    /// targetcount counts down to zero, and startTargetcount keeps the starting value so that
    /// AgainLevel can restore it.
    /// </summary>
    int targetcount;
    int startTargetcount;
    public GameObject[] nextLevelUI;
    /// <summary>
    /// Starting world positions of the current level's children, in child order; ResetLevel must
    /// rebuild it before AgainLevel runs on a newly activated level.
    /// </summary>
    Vector3[] startPositions;
    public Text t;
    public int maxLevel;
    public Do_BG bg;
    private void Start()
    {

        index = PlayerPrefs.GetInt("Do_Level");
        // maxLevel begins at index + 1, so index < maxLevel already holds and NextLevel is not
        // blocked.
        maxLevel = index + 1;
        Do_Level[index].SetActive(true);
        t.text = (index + 1).ToString();
        ResetLevel();
    }
    private void Update()
    {
        

    }

    public void Settargetcount(int tc)
    {
        targetcount = tc;
        startTargetcount = tc;
    }

    public void Addtargetcount()
    {
        targetcount--;
        if (targetcount <= 0)
        {
            Debug.Log("通关声音");
            nextLevelUI[0].SetActive(true);
            nextLevelUI[0].transform.parent.gameObject.GetComponent<Do_UIManager>().Setspeed(0);
            if (maxLevel <= index+1)
            {
                maxLevel= index + 1;
            }
           

            SetSpeed();
            // Shows an ad on even level numbers as displayed: index 1 (level 2) shows one, and
            // index 2 (level 3) does not.
            if ((index + 1) % 2 == 0) { Debug.Log("哑铃游戏偶数关卡弹出广告"); UI_ShowAd.Instance.Show(true); }
        }
    }
    public void NextLevel()
    {
        if (index< maxLevel)
        {
            // Puts the level being left back in its starting state before hiding it, so it is
            // clean if the player visits it again.
            if (startPositions != null)
            {
                AgainLevel();
            }
            Do_Level[index].SetActive(false);
            // Caps index at 14, so Do_Level needs at least 15 entries; on the last level the same
            // level is reloaded.
            if (index <= 13)//目前关卡数
            {
                index++;
            }
            
            t.text= (index + 1).ToString();
            PlayerPrefs.SetInt("Do_Level", index);
            Do_Level[index].SetActive(true);
            nextLevelUI[0].SetActive(false);
            // Cleared, then rebuilt by ResetLevel for the new level before AgainLevel reads it.
            startPositions = null;
            DestroyLastCoin();
            ResetLevel();
            ResetDumbbellAndTarget();
            AgainLevel();
        }
        
    }


    public void LastLevel()
    {
        if (startPositions != null)
        {
            AgainLevel();
        }
        Do_Level[index].SetActive(false);
        // At index 0 the first level is simply reloaded.
        if (index>=1)
        {
            index--;

        }
        t.text = (index + 1).ToString();
        PlayerPrefs.SetInt("Do_Level", index);

        Do_Level[index].SetActive(true);
        nextLevelUI[0].SetActive(false);
        startPositions = null;
        DestroyLastCoin();
        ResetLevel();
        ResetDumbbellAndTarget();
        AgainLevel();
    }


    /// <summary>
    /// //重新开始关卡
    /// </summary>
    public void AgainLevel()
    {
        bg.SetBg();
        targetcount = startTargetcount;
        // Child order must match the order ResetLevel recorded, and every child's rotation is
        // reset to zero.
        for (int i = 0; i < Do_Level[index].transform.childCount; i++)
        {
            Do_Level[index].transform.GetChild(i).gameObject.SetActive(true);
            Do_Level[index].transform.GetChild(i).position = startPositions[i];
            Do_Level[index].transform.GetChild(i).rotation= Quaternion.identity;

        }
        ResetDumbbellAndTarget();
    }


    public void ResetLevel()
    {
        startPositions = new Vector3[Do_Level[index].transform.childCount];
        for (int i = 0; i < Do_Level[index].transform.childCount; i++)
        {
           startPositions[i] = Do_Level[index].transform.GetChild(i).position;
        }
    }

    public void ResetDumbbellAndTarget()
    {
        Do_Level[index].transform.Find("Dumbbell").GetComponent<Do_Dumbbell>().ResetSpin();
        // Requires children named "Dumbbell" and "target" that carry these components.
        Do_Level[index].transform.Find("target").GetComponent<Do_Target>().Settargetcount();
    }

    public void DestroyLastCoin()
    {
        Do_Level[index].transform.Find("Dumbbell").GetComponent<Do_Dumbbell>().DestroyLastCoin();
    }
    public void SetSpeed()
    {
        Do_Level[index].transform.Find("Dumbbell").GetComponent<Do_Dumbbell>().SetSpeed();
    }
}
