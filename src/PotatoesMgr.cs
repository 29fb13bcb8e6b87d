/*
 * Counts planting progress from message-center events and moves the scene forward in stages. The
 * fourth SeedBag finish swaps the seed dropper for the water dropper after 2 seconds. The fourth
 * and eighth DropWater finishes broadcast SeedGrownUp with keys One and Two. The eighth
 * PotatoesGrownUp event broadcasts ShowGameOverEffect and loads the next scene. Listeners are
 * added in Awake and removed in OnDestroy.
 */
using DG.Tweening;
using UnityEngine;

public class PotatoesMgr : MonoBehaviour
{
    [SerializeField]
    private GameObject _dropSeed;
    [SerializeField]
    private GameObject _dropWater;

    private int _count;
    private int _waterCount;
    private int _potatoCount;

    private void Awake()
    {
        MessageCenter.AddMsgListener("FinishOne", OnFinishOne);
        MessageCenter.AddMsgListener("PotatoesGrownUp", OnPotatoesGrownUp);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("FinishOne", OnFinishOne);
        MessageCenter.RemoveMsgListener("PotatoesGrownUp", OnPotatoesGrownUp);
    }
    // Use this for initialization
    void Start()
    {
        Debug.Log("种土豆提示音1");
        VoiceManager.Instance.PlayVoices("种土豆1");
    }


    private void OnFinishOne(MessageEntity msgEntity)
    {
        if (msgEntity.Key == "SeedBag")
        {
            _count++;
            // Because this uses >= rather than ==, each SeedBag finish after the fourth schedules
            // the same swap again.
            if (_count >= 4)
            {
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2, () => {
                    _dropSeed.SetActive(false);
                    _dropWater.SetActive(true);
                });
            }
        }
        if (msgEntity.Key == "DropWater")
        {
            _waterCount++;
            // Example: water finishes 1 to 3 do nothing, 4 sends One, 5 to 7 do nothing, 8 sends
            // Two, and 9 onward do nothing.
            if (_waterCount == 4)
            {
                Debug.Log("土豆苗生长");
                MessageCenter.DispatchMessage("SeedGrownUp", new MessageEntity("One"));
            }
            else if (_waterCount == 8)
            {
                MessageCenter.DispatchMessage("SeedGrownUp", new MessageEntity("Two"));
            }
        }
    }

    private void OnPotatoesGrownUp(MessageEntity msgEntity)
    {
        _potatoCount++;
        Debug.Log("potatoCount===="+ _potatoCount);
        if(_potatoCount == 4)
        {
        }
        else if(_potatoCount == 8)
        {
            Debug.Log("土豆苗长大");
            MessageCenter.DispatchMessage("ShowGameOverEffect");
            SingletonNormal<SceneMgr>.Instance.LoadNextScene("挖土豆", true);
        }
    }
}
