/*
 * Base drag-and-drop for sprites. The player drags the object with the mouse. A trigger overlap
 * with Target reparents it under Target at Offset, locks further dragging, and after a short scale
 * pop dispatches "FinishOne". Releasing elsewhere tweens it back to its start position, with its
 * collider off until that tween ends. Members are virtual or protected so subclasses can extend
 * each step.
 */
using UnityEngine;
using DG.Tweening;

public class MoveToTarget_Base : MonoBehaviour
{
    public GameObject Target;
    public string AudioEffect;
    public string FailAE;
    public Vector3 Offset;
    public bool IsHideTips;

    protected Vector3 _originPos;
    protected Vector3 _originScale;

    protected bool _isCanMove;
    protected SpriteRenderer _curSp;

    protected bool _isFail;

    protected virtual void Start()
    {
        // Local position and scale are captured once, so the return tween and the scale pop use
        // the starting layout.
        _originPos = transform.localPosition;
        _originScale = transform.localScale;

        _isCanMove = true;

        transform.DOShakeScale(0.5f, 0.8f, 10, 90, true);
    }

    protected virtual void OnMouseDown()
    {
        if (!_isCanMove)
            return;

        _curSp = transform.GetComponent<SpriteRenderer>();
        if (_curSp != null)
        {
            // Adding 10 to sortingOrder draws the dragged sprite above its neighbours. The same 10
            // is subtracted on release or when the target is hit.
            _curSp.sortingOrder += 10;
        }

        if (Finger_Tips.Instance != null)
        {
            if (Finger_Tips.Instance.gameObject.activeSelf)
            {
                Debug.Log("关闭提示遮罩");
                // Dispatching while the finger hint is visible lets MaskManager hide its mask.
                MessageCenter.DispatchMessage("CloseTipsMask",null);
            }
            Finger_Tips.Instance.CloseFinger();
        }
    }

    protected virtual void OnMouseDrag()
    {
        if (_isCanMove)
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // z is forced to 0 because the converted point would otherwise carry the camera's
            // depth.
            transform.position = new Vector3(mousePosition.x, mousePosition.y, 0);
        }
    }

    protected virtual void OnMouseUp()
    {
        if (!_isCanMove)
            return;

        if (_isCanMove)
        {
            transform.DOLocalMove(_originPos, 0.3f).onComplete = OnMoveOriginPosComplete;
            // The collider stays off during the 0.3 s return, so the object can't trigger on
            // anything it passes on the way back.
            transform.GetComponent<Collider2D>().enabled = false;
        }

        if (_curSp != null)
        {
            _curSp.sortingOrder -= 10;
        }
    }

    private void OnMoveOriginPosComplete()
    {
        transform.GetComponent<Collider2D>().enabled = true;
        _isFail = false;
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject == Target)
        {
            Debug.Log("MoveToTarget_Base派生类音效");
            Singleton<AudioManager>.Instance.PlayEffect(AudioEffect, false);

            transform.SetParent(Target.transform);

            // The object grows by 0.2 on each axis over 0.3 s; OnDoScaleComplete then shrinks it
            // back and reports.
            transform.DOScale(_originScale + new Vector3(0.2f, 0.2f, 0.2f), 0.3f).onComplete = OnDoScaleComplete;
            transform.DOLocalMove(Offset, 0.3f);
            // Clearing _isCanMove makes the following OnMouseUp return early, so the sorting-order
            // drop and the return tween happen only here.
            _isCanMove = false;
            if (_curSp != null)
            {
                _curSp.sortingOrder -= 10;
            }

            if (Finger_Tips.Instance != null)
            {
                Finger_Tips.Instance.CloseFinger();
            }
            _isFail = false;
        }
        else
        {
            // A miss is only recorded; the flag resets when the return tween completes.
            _isFail = true;
        }
    }

    private void OnDoScaleComplete()
    {
        transform.DOScale(_originScale, 0.2f);
        MessageCenter.DispatchMessage("FinishOne", null);
    }

}
