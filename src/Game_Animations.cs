/*
 * Plays a staged intro. A title text fades in and shakes, then the left animation plays, and the
 * left DragonBones armature's completion starts the right one. Once the right armature finishes,
 * Update waits for VoiceManager to report the voice effect done, then loads the next scene and
 * destroys this object a second later. The skip button takes the same scene route at once. GameEnd
 * tints it through SetColor and SetBtnColor right after instantiating it.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;
using UnityEngine.UI;

public class Game_Animations : MonoBehaviour
{
    public UnityEngine.Animation animationLeft;
    public UnityEngine.Animation animationRight;

    public Image[] imgs;

    [SerializeField]
    private Button _btnSkip;//跳转按钮

    [SerializeField]
    private Text _txtTitle;//动画文字
    /// <summary>
    /// When true, the legacy Animation components are only activated, not played; the armature
    /// clips still run.
    /// </summary>
    public bool IsNotPlayAnim;

    private UnityArmatureComponent _leftBone; //左边骨骼动画
    private UnityArmatureComponent _rightBone; //右边骨骼动画

    /// <summary>
    /// Set by the right armature's completion; Update polls it together with VoiceManager's
    /// IsFinishEffect flag.
    /// </summary>
    private bool _isAnimFinish; //是否播放动画结束
    private int _playTimes; //播放次数

    // Use this for initialization
    void Start()
    {
        _btnSkip.onClick.AddListener(OnBtnSkipClick);

        _leftBone = animationLeft.gameObject.GetComponent<UnityArmatureComponent>();

        _rightBone = animationRight.gameObject.GetComponent<UnityArmatureComponent>();

        _txtTitle.gameObject.SetActive(true);
        _txtTitle.DOFade(1f, 0.5f);
        //文字放大
        _txtTitle.transform.DOShakeScale(0.8f, 1f, 10, 90, true).onComplete = OnDoTextComplete;

        _leftBone.AddDBEventListener(EventObject.COMPLETE, OnLeftBoneAnimComplete);

        _rightBone.AddDBEventListener(EventObject.COMPLETE, OnRightBoneAnimComplete);

        _isAnimFinish = false;
    }

    private void OnDoTextComplete()
    {
        animationLeft.gameObject.SetActive(true);

        if (!IsNotPlayAnim)
            animationLeft.Play();

        // Armature clip names differ between prefabs, so "Step" is tried before "Step1". A
        // playTimes of 1 plays the clip once, so COMPLETE can fire. If neither name exists, no
        // armature clip starts here.
        if (_leftBone.animation.animationNames.Contains("Step"))
        {
            _leftBone.animation.Play("Step", 1);
        }
        else if (_leftBone.animation.animationNames.Contains("Step1"))
        {
            _leftBone.animation.Play("Step1", 1);
        }
    }

    private void Update()
    {
        if (_isAnimFinish && VoiceManager.Instance.IsFinishEffect)
        {
            GoToMiniGame();

            // Resetting the shared flag keeps this branch from running again during the one second
            // before the delayed Destroy takes effect.
            VoiceManager.Instance.IsFinishEffect = false;
            Destroy(gameObject, 1);
        }
    }

    //左边动画播放结束
    private void OnLeftBoneAnimComplete(string type, EventObject eventObject)
    {
        animationRight.gameObject.SetActive(true);

        if (!IsNotPlayAnim)
            animationRight.Play();

        _leftBone.animation.Play("Step", -1);
        if (_rightBone.animation.animationNames.Contains("Step"))
        {
            _rightBone.animation.Play("Step", 1);
        }
        else if(_rightBone.animation.animationNames.Contains("newAnimation"))
        {
            _rightBone.animation.Play("newAnimation", 1);
        }
    }

    //右边动画播放结束
    private void OnRightBoneAnimComplete(string type, EventObject eventObject)
    {
        _isAnimFinish = true;

        _rightBone.animation.Play("Step", -1);
    }

    //跳转小游戏
    private void GoToMiniGame()
    {
        // "PlayTimes" is a persisted three-state value. At 0 (or unset) it loads "关卡选择" and
        // becomes 1. At 1 it loads "ShotGame" and becomes -1. At -1 it keeps loading "关卡选择". Any
        // other value loads nothing.
        if (PlayerPrefs.GetInt("PlayTimes")==0)
        {
            PlayerPrefs.SetInt("PlayTimes", 1);
            SceneMgr.Instance.LoadNextScene("关卡选择", false);
        }
        else if(PlayerPrefs.GetInt("PlayTimes") == 1)
        {
            SceneMgr.Instance.LoadNextScene("ShotGame", false);
            PlayerPrefs.SetInt("PlayTimes", -1);
        }
        else if(PlayerPrefs.GetInt("PlayTimes") == -1)
        {
            SceneMgr.Instance.LoadNextScene("关卡选择", false);
        }
        Debug.Log("=====================" + PlayerPrefs.GetInt("PlayTimes"));
    }

    //跳过按钮
    private void OnBtnSkipClick()
    {
        // Pending delayed voices are stopped so they don't continue after leaving. Unlike the
        // Update path, this route does not reset IsFinishEffect.
        GoToMiniGame();

        VoiceManager.Instance.StopDelayCallVoices();
        Destroy(gameObject, 1);
    }
    #region 选择颜色释放动画
    /// <summary>
    /// Every Image in imgs gets the same color; GameEnd passes a random entry of its colors array.
    /// </summary>
    public void SetColor(Color color)
    {
        foreach (Image item in imgs)
        {
            item.color = color;
        }
    }

    public void SetBtnColor(Color color)
    {
        _btnSkip.gameObject.GetComponent<Image>().color = color;
    }
    #endregion
}
