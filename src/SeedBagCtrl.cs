/*
 * A seed bag built on ItemCtrlBase. On start it shows a finger hint toward Targets[1], and when
 * released while IsFail is set it plays the fail sound. On touching a target it plays AnimNames[0]
 * on that target's armature after PsDelayTime plus 0.5 seconds. When the base reports completion,
 * it plays AnimNames[1] on the same armature and sends a FinishOne message keyed SeedBag.
 */
using DG.Tweening;
using UnityEngine;

public class SeedBagCtrl : ItemCtrlBase
{
    /// <summary>
    /// 动画名称数组
    /// </summary>
    public string[] AnimNames;

    /// <summary>
    /// 目标骨骼
    /// </summary>
    private DragonBones.UnityArmatureComponent _targetBone;

    protected override void Start()
    {
        base.Start();

        Singleton<Finger_Tips>.Instance.ShowFinger(transform.position, Targets[1].transform.position, 1.5f, true);
    }

    protected override void OnMouseUp()
    {
        base.OnMouseUp();

        if (_isCanMove == false)
        {
            return;
        }

        if (IsFail)
        {
            Debug.Log("种子失败音效");
            Singleton<AudioManager>.Instance.PlayEffect(FailAE);
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
        if (IsFail)
        {
            return;
        }

        _targetBone = collision.GetComponent<DragonBones.UnityArmatureComponent>();

        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(PsDelayTime + 0.5f, () => {
            _targetBone.animation.Play(AnimNames[0], 1);
        });
    }

    protected override void FinishOne()
    {
        base.FinishOne();
        // _targetBone is assigned only in OnTriggerEnter2D, so this depends on a trigger contact
        // having happened first.
        _targetBone.animation.Play(AnimNames[1], 1);

        MessageCenter.DispatchMessage("FinishOne", new MessageEntity("SeedBag"));
        Debug.Log("种子成功音效");
        Singleton<AudioManager>.Instance.PlayEffect(AudioEffect);
    }
}
