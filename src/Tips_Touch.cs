/*
 * Displays hints at a position. It can show a finger, a single animated arrow whose rotation
 * encodes the gesture, or a set of cloned click arrows tracked in _tipList. The single-arrow hints
 * reuse animationTip and are hidden by Close. The cloned tips are separate children removed by
 * CloseOneTip or CloseAllClickTips. Clips are chosen by the names "提示移动", "提示旋转" and "提示点击", so
 * the Animation component must contain them.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Tips_Touch : Singleton<Tips_Touch>
{
    public GameObject objFinger; //手指图片
    public Animation animationTip; //动画
    public Sprite spArrow; //箭头图标
    public Sprite spRotateArrow; //箭头旋转图标

    /// <summary>
    /// Holds the wrapper objects created by the ShowClicksOnPos overloads so CloseAllClickTips can
    /// destroy them. CloseOneTip destroys by name without removing the entry.
    /// </summary>
    private List<GameObject> _tipList = new List<GameObject>();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #region 测试点击
    /// <summary>
    /// 点击效果
    /// </summary>
    /// <param name="pos">位置</param>
    public void ShowFinger(Vector2 pos, float angle = 0f)
    {
        objFinger.SetActive(true);

        // The hint is offset one unit right and one unit down from pos. The root rotation is reset
        // so only the finger turns, by angle degrees about z.
        transform.position = pos + new Vector2(1, -1);
        transform.rotation = Quaternion.identity;
        objFinger.transform.rotation = Quaternion.Euler(0, 0, angle);
    }

    /// <summary>
    /// 类型提示：在固定位置上点击然后滑动
    /// </summary>
    /// <param name="pos">位置 默认在下面</param>
    /// <param name="type">滑动类型</param>
    public void Show(Vector2 pos, MoveType type)
    {
        animationTip.gameObject.SetActive(true);
        transform.position = pos;
        transform.rotation = Quaternion.identity;
        // The child's pose and sprite are reset on each call because an earlier hint may have
        // moved it or swapped in the rotate arrow.
        animationTip.transform.localPosition = Vector3.zero;
        animationTip.transform.localRotation = Quaternion.identity;
        animationTip.transform.GetComponent<SpriteRenderer>().sprite = spArrow;
        // The root's z-rotation points the shared move clip: down is identity, up is 180, left is
        // -90, right is 90, and the diagonals are ±45. Rotate-left flips the rotate-right pose 180
        // degrees about y, mirroring the arrow.
        switch (type)
        {
            case MoveType.left:
                animationTip.Play("提示移动");
                transform.rotation = Quaternion.Euler(0, 0, -90);
                break;
            case MoveType.right:
                animationTip.Play("提示移动");
                transform.rotation = Quaternion.Euler(0, 0, 90);
                break;
            case MoveType.up:
                animationTip.Play("提示移动");
                transform.rotation = Quaternion.Euler(0, 0, 180);
                break;
            case MoveType.down:
                animationTip.Play("提示移动");
                transform.rotation = Quaternion.identity;
                break;
            case MoveType.rotateLeft:
                animationTip.Play("提示旋转");
                animationTip.transform.GetComponent<SpriteRenderer>().sprite = spRotateArrow;
                transform.rotation = Quaternion.Euler(0, 180, 0);
                break;
            case MoveType.rotateRight:
                animationTip.Play("提示旋转");
                animationTip.transform.GetComponent<SpriteRenderer>().sprite = spRotateArrow;
                transform.rotation = Quaternion.identity;
                break;
            case MoveType.press:
                // ShowClick repeats the reset above with the same pos and plays the click clip.
                ShowClick(pos);
                break;
            case MoveType.LeftUpToRightDown:
                animationTip.Play("提示移动");
                transform.rotation = Quaternion.Euler(0, 0, 45);
                break;
            case MoveType.RightUpToLeftDown:
                animationTip.Play("提示移动");
                transform.rotation = Quaternion.Euler(0, 0, -45);
                break;
        }
    }

    /// <summary>
    /// 类型提示：在固定位置上点击
    /// </summary>
    /// <param name="pos">位置</param>
    public void ShowClick(Vector2 pos)
    {
        animationTip.gameObject.SetActive(true);
        transform.position = pos;
        transform.rotation = Quaternion.identity;
        animationTip.transform.localPosition = Vector3.zero;
        animationTip.transform.localRotation = Quaternion.identity;
        animationTip.transform.GetComponent<SpriteRenderer>().sprite = spArrow;
        animationTip.Play("提示点击");
    }

    public void SetColor(Color color)
    {
        animationTip.transform.GetComponent<SpriteRenderer>().color = color;
    }

    /// <summary>
    /// 给一系列位置添加点击提示
    /// </summary>
    /// <param name="posArr">位置数组</param>
    /// <param name="color">颜色</param>
    public void ShowClicksOnPos(Vector2[] posArr, Color color)
    {
        for (int i = 0; i < posArr.Length; i++)
        {
            // Each tip gets its own wrapper, named "Tip0", "Tip1" and so on, which CloseOneTip can
            // find. The wrapper carries the world placement, one unit above the given position,
            // and the clone sits at its zero local position.
            GameObject go = new GameObject("Tip" + i);
            go.transform.SetParent(this.transform);
            go.transform.position = posArr[i] + Vector2.up;
            // The clone copies animationTip's current state, so its sprite, color and active flag
            // are set explicitly afterward.
            GameObject obj = Instantiate(animationTip.gameObject, go.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.GetComponent<SpriteRenderer>().sprite = spArrow;
            obj.transform.GetComponent<SpriteRenderer>().color = color;
            obj.SetActive(true);
            obj.GetComponent<Animation>().Play("提示点击");
            _tipList.Add(go);
        }
    }

    /// <summary>
    /// 给一个位置添加点击提示
    /// </summary>
    /// <param name="pos">位置</param>
    /// <param name="offset">偏移位置</param>
    /// <param name="color">颜色</param>
    /// <param name="name">提示名称</param>
    public void ShowClicksOnPos(Vector2 pos, Vector2 offset, Color color, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(this.transform);
        go.transform.position = pos + offset;
        GameObject obj = Instantiate(animationTip.gameObject, go.transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.GetComponent<SpriteRenderer>().sprite = spArrow;
        obj.transform.GetComponent<SpriteRenderer>().color = color;
        obj.SetActive(true);
        obj.GetComponent<Animation>().Play("提示点击");
        _tipList.Add(go);
    }

    /// <summary>
    /// 给一个位置添加点击提示
    /// </summary>
    /// <param name="pos">位置</param>
    /// <param name="offset">偏移位置</param>
    /// <param name="name">提示名称</param>
    public void ShowClicksOnPos(Vector2 pos, Vector2 offset, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(this.transform);
        go.transform.position = pos + offset;
        GameObject obj = Instantiate(animationTip.gameObject, go.transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.GetComponent<SpriteRenderer>().sprite = spArrow;
        obj.SetActive(true);
        obj.GetComponent<Animation>().Play("提示点击");
        _tipList.Add(go);
    }

    public void CloseOneTip(string name)
    {
        // With a plain name, Transform.Find looks only at direct children, which is where the
        // wrappers are parented.
        Transform tip = transform.Find(name);
        if (tip != null)
        {
            Destroy(tip.gameObject);
        }
    }

    public void CloseAllClickTips()
    {
        if (_tipList != null && _tipList.Count > 0)
        {
            for (int i = 0; i < _tipList.Count; i++)
            {
                Destroy(_tipList[i]);
            }
            // The list is cleared after destroying its entries so a later call doesn't destroy
            // them again.
            _tipList.Clear();
        }
    }

    public void Close()
    {
        objFinger.SetActive(false);
        // Only the shared finger and arrow are hidden; cloned click tips stay until
        // CloseAllClickTips.
        animationTip.gameObject.SetActive(false);
    }
    #endregion
}
