/*
 * Runs the time bar, coin counter and level buttons. A scrollbar's size stands for the time left.
 * The first tap outside UI starts draining it at speed per second, while clocks and completed
 * targets refill it. At zero, the fail panel opens once, the dumbbell stops and an ad shows.
 * coins counts the current attempt's coins and savedCoins is the saved total under "Do_coin":
 * NextLevelbtn commits coins, and AgainLevelbtn rolls back to savedCoins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Do_UIManager : MonoBehaviour
{

    Scrollbar timeBar;
    /// <summary>
    /// Set true by the first tap outside UI and stays true until a button handler resets it.
    /// </summary>
    bool isDraining = false;
    public float speed = 1f;
    Animator animator;
    public Button nextLevelbtn;
    public Button againLevelbtn;
    public Button next;
    public Button last;
    Do_LevelManager level;
    GameObject againLevel;
    Text coinText;
    int coins;
    int savedCoins;
    bool _isFail;
    bool _isPlayEffect;
    // Start is called before the first frame update
    void Start()
    {
        coinText = transform.Find("Text").GetComponent<Text>();
        againLevel = transform.Find("AgainLevel").gameObject;
        timeBar = transform.Find("Scrollbar").GetComponent<Scrollbar>();
        animator = GameObject.Find("Camera").GetComponent<Animator>();
        level = GameObject.Find("Level").GetComponent<Do_LevelManager>();
        nextLevelbtn.onClick.AddListener(() => {NextLevelbtn();});//点击后，执行去下一关卡
        againLevelbtn.onClick.AddListener(() => { AgainLevelbtn(); });//再次游戏
        savedCoins = PlayerPrefs.GetInt("Do_coin");
        coins = savedCoins;
 
        coinText.text = coins.ToString();
        next.onClick.AddListener(() => { NextLevelbtn(); });
        last.onClick.AddListener(() => { LastLevelbtn(); });
    }

    // Update is called once per frame
    void Update()
    {

        // Level switching is only possible while the bar is full or empty, not while time is
        // running.
        if (timeBar.size <= 0 || timeBar.size >= 1)
        {
            next.interactable = true;
            last.interactable = true;
        }
        else
        {
            next.interactable = false;
            last.interactable = false;
        }



        if (Input.GetMouseButtonDown(0) && !CheckIsClickUIObj())
        {
            isDraining = true;
        }
        if (isDraining)
        {
            // At 0.05 per second, a full bar lasts 20 seconds.
            timeBar.size -= speed * Time.deltaTime;
        }
        // The exact comparison works because Scrollbar clamps size to 0–1, so draining past zero
        // lands on exactly 0; _isFail keeps this from repeating each frame.
        if (timeBar.size == 0 && !_isFail)
        {
            againLevel.SetActive(true);
            level.SetSpeed();
            AudioManager.Instance.PlayEffect("失败");
            Debug.Log("哑铃游戏失败弹出广告"); UI_ShowAd.Instance.Show(true);
            _isFail = true;
        }
        ComingTime();



    }
    private bool CheckIsClickUIObj()
    {
        return EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1)
                && (Input.touchCount < 2 || EventSystem.current.IsPointerOverGameObject(Input.GetTouch(1).fingerId));

    }



    public void ComingTime()
    {
        // The heartbeat window runs from 0.23 to 0.25, which is 0.4 seconds at 0.05 per second, so
        // a frame falls inside it; the flag stops repeats until AddClockTime re-arms it.
        if (timeBar.size < 0.25f && timeBar.size > 0.23f && !_isPlayEffect)
        {
            animator.SetTrigger("Camera");
            AudioManager.Instance.PlayEffect("心跳");
            _isPlayEffect = true;
        }

    }

    public void AddClockTime(float time)
    {
        // A clock adds 1, which fills the bar after clamping, and a completed target adds 0.2, a
        // fifth of the bar.
        timeBar.size += time;

        _isPlayEffect = false;
    }
    public void Setspeed(float sd)
    {
        speed = sd;
    }


    public void NextLevelbtn()
    {
        savedCoins = coins;
        PlayerPrefs.SetInt("Do_coin", savedCoins);
        timeBar.size = 1;
        isDraining = false;
        // 0.05 becomes the drain rate after the first level change.
        Setspeed(0.05f);
        level.NextLevel();


        _isFail = false;
        _isPlayEffect = false;
    }


    public void LastLevelbtn()
    {
        timeBar.size = 1;
        isDraining = false;
        Setspeed(0.05f);
        level.LastLevel();
        _isFail = false;
        _isPlayEffect = false;
    }

    public void AgainLevelbtn()
    {
        coins = savedCoins;
        coinText.text = coins.ToString();
        isDraining = false;
        timeBar.size = 1;
        againLevel.SetActive(false);
        level.AgainLevel();
        _isFail = false;
        _isPlayEffect = false;
    }

    public void AddText(int count)
    {
        // Coins only count while maxLevel ≤ index + 1.
        if (level.maxLevel <= level.index + 1)
        {
            coins += count;
            coinText.text = coins.ToString();

        }


    }

    public void Back()
    {
        AudioManager.Instance.PlayEffect("按钮");
        // Switches scene directly by name, without passing through SceneMgr's loading screen.
        SceneManager.LoadScene("关卡选择");
    }

}
