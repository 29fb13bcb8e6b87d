/*
 * Plays a DragonBones growth sequence on this object's armature in response to SeedGrownUp
 * messages. Key One plays AnimNames at the current index. Key Two resets the index and switches
 * the active list to AnimNames2. Each completed animation that matches the current entry advances
 * to the next one, with a sound on odd indexes. After the last entry, PotatoesGrownUp is sent and
 * the collider is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class SeedGrownUp : MonoBehaviour
{
    /// <summary>
    /// 动画名称数组
    /// </summary>
    public string[] AnimNames;

    /// <summary>
    /// 动画名称数组
    /// </summary>
    public string[] AnimNames2;

    /// <summary>
    /// 动画控制组件
    /// </summary>

    private DragonBones.UnityArmatureComponent _bone;

    private int _index;

    /// <summary>
    /// The list OnBoneAnimFinish steps through. It starts as a copy of AnimNames and is replaced by
    /// AnimNames2 on key Two.
    /// </summary>
    private string[] _animNames;

    private void Awake()
    {
        MessageCenter.AddMsgListener("SeedGrownUp", OnSeedGrownUp);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("SeedGrownUp", OnSeedGrownUp);
    }

    // Use this for initialization
    void Start()
    {
        _animNames = new string[AnimNames.Length];
        System.Array.Copy(AnimNames, _animNames, AnimNames.Length);
        _bone = GetComponent<DragonBones.UnityArmatureComponent>();
        _bone.AddDBEventListener("complete", OnBoneAnimFinish);
    }

    private void OnSeedGrownUp(MessageEntity msgEntity)
    {
        if(msgEntity.Key == "One")
        {
            _bone.animation.Play(AnimNames[_index], 1);
        }
        else if(msgEntity.Key == "Two")
        {
            _index = 0;
            _animNames = AnimNames2;
            _bone.animation.Play(AnimNames2[_index], 1);
        }
    }


    private void OnBoneAnimFinish(string type, DragonBones.EventObject eventObject)
    {
        // Example with three names: completing index 0 plays 1, completing 1 plays 2, and
        // completing 2 meets this check and reports growth.
        if (_index >= _animNames.Length-1)
        {
            MessageCenter.DispatchMessage("PotatoesGrownUp");
            GetComponent<Collider2D>().enabled = true;
            return;
        }

        if (eventObject.animationState.name == _animNames[_index])
        {
            _index++;
            _bone.animation.Play(_animNames[_index], 1);
            if (_index % 2 != 0)
            {
                Debug.Log("土豆成长音效");
                Singleton<AudioManager>.Instance.PlayEffect("长大一个级别");
            }
        }
    }
}
