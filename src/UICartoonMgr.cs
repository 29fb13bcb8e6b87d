/*
 * Plays the opening animation once, together with intro voices and background music, then shows
 * three canvases and hides itself. The skip button and the armature's complete event both perform
 * this switch, and skip also stops queued voices.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICartoonMgr : MonoBehaviour
{
    [SerializeField]
    private GameObject _tgCanvas;

    [SerializeField]
    private GameObject _xyCanvas;

    [SerializeField]
    private GameObject _startCanvas;

    [SerializeField]
    private Button _btnSkip;

    [SerializeField]
    private Color[] _colors;

    private DragonBones.UnityArmatureComponent _bone;

    // Use this for initialization
    void Start()
    {
        // With int arguments Random.Range excludes the upper bound, so four colors give an index
        // from 0 to 3.
        int index = Random.Range(0, _colors.Length);
        _btnSkip.gameObject.GetComponent<Image>().color = _colors[index];
        _btnSkip.onClick.AddListener(OnBtnSkipClick);
        _bone = GetComponentInChildren<DragonBones.UnityArmatureComponent>();
        // A play count of 1 runs the animation once, so a single complete event follows.
        _bone.animation.Play("Step", 1);
        _bone.AddDBEventListener("complete", OnAnimComplete);

        VoiceManager.Instance.PlayVoices("入口_大家好", "游戏入口1", "游戏入口2", "游戏入口3");
        Singleton<AudioManager>.Instance.PlayBGM("1_BGM");
    }

    private void OnBtnSkipClick()
    {
        VoiceManager.Instance.StopDelayCallVoices();
        _btnSkip.gameObject.SetActive(false);
        gameObject.SetActive(false);
        _tgCanvas.SetActive(true);
        _xyCanvas.SetActive(true);
        _startCanvas.SetActive(true);
    }

    private void OnAnimComplete(string type, DragonBones.EventObject eventObject)
    {
        _btnSkip.gameObject.SetActive(false);
        gameObject.SetActive(false);
        _tgCanvas.SetActive(true);
        _xyCanvas.SetActive(true);
        _startCanvas.SetActive(true);
    }
}
