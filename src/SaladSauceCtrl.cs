/*
 * A sauce bottle that, once dragged onto any of its Targets, locks, tweens to the target plus
 * Offset and pours: the pour animation starts on arrival, particles follow after PsDelayTime, and
 * the sauce sprite fades in from half a second later. At DelayTime after arrival it sends
 * FinishOne and destroys itself.
 */
using Battlehub.Dispatcher;
using DG.Tweening;
using UnityEngine;

public class SaladSauceCtrl : ItemCtrlBase
{
    
    public GameObject _goSaladSauce;
    
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        for (int i = 0; i < Targets.Length; i++)
        {
            if (collision.gameObject == Targets[i])
            {
                GetComponent<Collider2D>().enabled = false;
                _isCanMove = false;
                
                var targetPos = collision.transform.position + Offset;
                transform.DOMove(targetPos, .5f).onComplete = OnMoveComplete;
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(PsDelayTime, () =>
                {
                    Debug.Log("加沙拉酱音效");
                    Singleton<AudioManager>.Instance.PlayEffect(AudioEffect, false);
                });
            }
        }
    }

    void OnMoveComplete()
    {
        _anim.Play("倒东西");
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(PsDelayTime, () =>
        {
            _ps.Play();
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () =>
            {
                // The fade lasts DelayTime - PsDelayTime, so it ends half a second after
                // FinishOne; e.g. 1 and 3 give particles at 1 s, fade from 1.5 to 3.5 s, finish at
                // 3 s.
                _goSaladSauce.GetComponent<SpriteRenderer>().DOFade(1, DelayTime - PsDelayTime);
            });
        });
        
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(DelayTime, () =>
        {
            FinishOne();
        });
    }

    protected override void FinishOne()
    {
        MessageCenter.DispatchMessage("FinishOne");
        Destroy(gameObject);
    }
}
