/*
 * Flies a mosquito between random screen points and takes Life clicks to kill: each click plays
 * the slap sound and shakes it, the last plays the Hit animation once, and when Hit completes the
 * object is destroyed and MosquitoDie is sent.
 */
using System;
using Battlehub.Dispatcher;
using DragonBones;
using DG.Tweening;
using UnityEngine;

public class MosquitoCtrl : MonoBehaviour
{
	private Vector3 _targetPos;
	private UnityArmatureComponent _bone;
	public int Life = 3;

	void Start ()
	{
	    _bone = GetComponentInChildren<UnityArmatureComponent>();
	    _bone.AddDBEventListener(EventObject.COMPLETE, OnBoneAnimFinish);
		RandomPos();
	}
	
	void Update () 
	{
	    var curPos = transform.position;

		transform.position = Vector2.MoveTowards(curPos, _targetPos, Time.deltaTime * 2.5f);

	    // curPos is read before the move, so a new target is chosen the frame after arriving.
	    if ((curPos - _targetPos).magnitude <= 0.01f)
	    {
	        RandomPos();
	    }
	}

    void OnBoneAnimFinish(string  type, EventObject eventObject)
    {
        if (eventObject.animationState.name == "Hit")
        {
            Destroy(gameObject);
            MessageCenter.DispatchMessage("MosquitoDie");
        }
    }

	void OnMouseDown()
	{
        Life--;
        if (Life <= 0)
        {
            _bone.animation.Play("Hit", 1);
        }
        else
        {
            transform.DOShakeScale(0.2f, 1, 10, 90, true);
        }

		Debug.Log("打蚊子音效");
		Singleton<AudioManager>.Instance.PlayEffect("拍打", false);
	}

	void RandomPos()
	{
		var curScale = transform.localScale;

		var xRandom = UnityEngine.Random.Range(-8.0f, 8.0f);
		var yRandom = UnityEngine.Random.Range(-4.5f, 4.5f);

		_targetPos = new Vector2(xRandom, yRandom);

		// The sprite's x scale is made negative when the target lies to the right, positive
		// otherwise.
		if (_targetPos.x - transform.position.x > 0)
		{
			curScale.x = -Mathf.Abs(curScale.x);
		}
		else
		{
			curScale.x = Mathf.Abs(curScale.x);
		}

		transform.localScale = curScale;
	}
}
