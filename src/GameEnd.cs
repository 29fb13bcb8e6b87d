/*
 * Spawns an end-of-game animation prefab under this object when the "PLAY_GAMEOVER_ANIM" message
 * arrives. It starts the matching voice clips through VoiceManager. It then tints the spawned
 * Game_Animations with a randomly picked panel color and button color. Listening starts in Awake
 * and stops in OnDestroy, so only live instances receive the message.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEnd : MonoBehaviour
{
    public Color[] colors;
    public Color[] BtnColors;

    public GameObject[] prefAnimations;

    public string[] Voices;
    public bool IsRandom;

    private GameObject _obj;

    void Awake()
    {
        MessageCenter.AddMsgListener("PLAY_GAMEOVER_ANIM", OnPlayGameOverAnim);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("PLAY_GAMEOVER_ANIM", OnPlayGameOverAnim);
    }

    private void OnPlayGameOverAnim(MessageEntity me)
    {
        if (IsRandom)
        {
            // Integer Random.Range excludes the upper bound, so with three prefabs the index is 0,
            // 1 or 2. Any index of 2 or more falls to the last branch, which reads
            // prefAnimations[2].
            int randomIndex = Random.Range(0, prefAnimations.Length);
            if (randomIndex == 0)
            {
                _obj = Instantiate(prefAnimations[0]);
                VoiceManager.Instance.PlayVoices(new string[] { "准备工作1", "准备工作2" });
            }
            else if (randomIndex == 1)
            {
                _obj = Instantiate(prefAnimations[1]);
                VoiceManager.Instance.PlayVoices(new string[] { "手工课1", "手工课2" });
            }
            else
            {
                _obj = Instantiate(prefAnimations[2]);
                VoiceManager.Instance.PlayVoices(new string[] { "午休时间1", "午休时间2" });
            }
        }
        else
        {
            _obj = Instantiate(prefAnimations[0]);
            VoiceManager.Instance.PlayVoices(Voices);
        }
        // Passing false for worldPositionStays keeps the prefab's own local layout relative to
        // this object instead of preserving its world placement.
        _obj.transform.SetParent(transform, false);

        // Both picks happen before the length checks. An empty array gives Range(0, 0), which
        // returns 0, and the guards below then skip indexing it.
        int randomColorIndex = Random.Range(0, colors.Length);
        int randomBtnColorIndex = Random.Range(0, BtnColors.Length);
        if(colors.Length!=0)
        _obj.GetComponent<Game_Animations>().SetColor(colors[randomColorIndex]);
        if(BtnColors.Length!=0)
        _obj.GetComponent<Game_Animations>().SetBtnColor(BtnColors[randomBtnColorIndex]);
    }
}
