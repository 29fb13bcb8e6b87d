/*
 * Shows a finger hint moving from Point1 to Point2 when the mask starts. It hides the mask when
 * any sender dispatches "CloseTipsMask", which MoveToTarget_Base does on a press while the finger
 * hint is visible.
 */
using UnityEngine;

public class MaskManager : MonoBehaviour
{
    public GameObject Point1;
    public GameObject Point2;

    void Awake()
    {
        MessageCenter.AddMsgListener("CloseTipsMask", OnCloseTipsMask);
    }

    void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("CloseTipsMask", OnCloseTipsMask);
    }

    void OnCloseTipsMask(MessageEntity msgEntity)
    {
        gameObject.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
        Finger_Tips.Instance.ShowFinger(Point1.transform.position, Point2.transform.position, 1.5f, true);
    }
}
