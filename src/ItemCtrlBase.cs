using DG.Tweening;
using UnityEngine;

/// <summary>
/// 拖到多个目标之一的物品基类（种子袋、沙拉酱、蜜蜂部件）
/// </summary>
public class ItemCtrlBase : MonoBehaviour
{
    public GameObject[] Targets;
    public string AudioEffect;
    public string FailAE;
    public Vector3 Offset;
    public float PsDelayTime;
    public float DelayTime;
    public bool IsFail;

    protected Vector3 _originPos;
    protected bool _isCanMove;
    protected Animation _anim;
    protected ParticleSystem _ps;

    protected virtual void Start()
    {
        _originPos = transform.localPosition;
        _isCanMove = true;
        _anim = GetComponentInChildren<Animation>();
        _ps = GetComponentInChildren<ParticleSystem>();
    }

    protected virtual void OnMouseDrag()
    {
        if (_isCanMove)
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(mousePosition.x, mousePosition.y, 0);
        }
    }

    protected virtual void OnMouseUp()
    {
        if (_isCanMove)
        {
            transform.DOLocalMove(_originPos, 0.3f).onComplete = () => { IsFail = false; };
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        for (int i = 0; i < Targets.Length; i++)
        {
            if (collision.gameObject == Targets[i])
            {
                _isCanMove = false;
                IsFail = false;
                Singleton<Finger_Tips>.Instance.CloseFinger();
                transform.DOMove(collision.transform.position + Offset, 0.3f);
                if (_anim != null)
                {
                    _anim.Play();
                }
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(PsDelayTime, () => { if (_ps != null) _ps.Play(); });
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(DelayTime, FinishOne);
                return;
            }
        }
        IsFail = true;
    }

    protected virtual void FinishOne()
    {
        gameObject.SetActive(false);
    }
}
