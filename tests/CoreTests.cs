using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class CoreTests : GameTest
{
    [Fact]
    public void LoadNextSceneGoesThroughTheLoadingScreenAfterItsDelay()
    {
        ExpectExceptions = true;
        // The scene name is cleared before the loading scene is loaded directly with no
        // destination.
        SceneMgr.Instance.SceneName = null;
        Scenes.On("SceneLoading", Scenes.BuildLoading);
        Scenes.Load("SceneLoading", () => { });
        Engine.Run(3f);
        Assert.Equal("SceneLoading", Active);
        Scene(() => { });
        SceneMgr.Instance.LoadNextScene("A");
        // 180 frames is three seconds at 60 frames per second, the default delay before the
        // loading screen.
        Assert.Equal(180, FramesUntil(() => Active == "SceneLoading"));
        var bone = Object.FindObjectOfType<DragonBones.UnityArmatureComponent>();
        // The loading armature hides 104 frames later after playing Jump, and the target scene
        // becomes active on the following frame.
        Assert.Equal(104, FramesUntil(() => !bone.gameObject.activeSelf));
        Assert.Equal("Jump", bone.animation.lastAnimationName);
        Assert.Equal(1, FramesUntil(() => Active == "A"));
        SceneMgr.Instance.LoadNextScene("B", 0.5f);
        Assert.Equal(30, FramesUntil(() => Active == "SceneLoading"));
        Assert.Equal(105, FramesUntil(() => Active == "B"));
        // When the third argument is false the delay is skipped, and the loading screen comes one
        // frame later despite the 5 s.
        SceneMgr.Instance.LoadNextScene("C", 5f, false);
        Assert.Equal(1, FramesUntil(() => Active == "SceneLoading"));
        Assert.Equal(105, FramesUntil(() => Active == "C"));
        SceneMgr.Instance.LoadNextScene("D", false);
        Assert.Equal(1, FramesUntil(() => Active == "SceneLoading"));
    }

    [Fact]
    public void MessagesReachTheirListenersUntilRemoved()
    {
        var got = new List<string>();
        // Listener b handles a null message because a dispatch without an entity is expected to
        // pass null, which gives the "b-" entry.
        MessageCenter.DelMessageDelivery a = m => got.Add("a" + m.Key), b = m => got.Add("b" + (m == null ? "-" : m.Key));
        MessageCenter.AddMsgListener("X", a);
        MessageCenter.AddMsgListener("X", b);
        MessageCenter.DispatchMessage("X", new MessageEntity("k", 1));
        MessageCenter.RemoveMsgListener("X", a);
        // After a is removed only b hears X. The empty type and "Y" have no listeners, and after
        // ClearMsgListener nothing is recorded.
        foreach (var type in new[] { "X", "", "Y" }) MessageCenter.DispatchMessage(type);
        MessageCenter.ClearMsgListener();
        MessageCenter.DispatchMessage("X");
        Assert.Equal(new[] { "ak", "bk", "b-" }, got);
    }

    [Fact]
    public void ConfigReadsShippedJsonAndReportsBadPaths()
    {
        var data = ConfigManagerByJson.AnalysisJson<SpreadUIData>("Config/SpreadUIConfig");
        Assert.Equal((2, "com.example.gamea"), (data.SpreadUIList.Count, data.SpreadUIList[0].Packname));
        // An empty path returns null and logs, while a path with no file throws with a Chinese
        // prefix.
        Assert.True(ConfigManagerByJson.AnalysisJson<SpreadUIData>("") == null && Log.Contains("jsonPath IsNullOrEmpty"));
        var e = Assert.Throws<System.Exception>(() => ConfigManagerByJson.AnalysisJson<SpreadUIData>("Config/None"));
        Assert.StartsWith("JSon解析出错！", e.Message);
    }

    [Fact]
    public void SlidingPieceFollowsThePointerOnItsAxisFreezesAndFinishes()
    {
        var pieces = new MoveObj[2];
        Scene(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                // Both pieces start at (2,1,0), and their moveDirection values are 0 and 1.
                var piece = pieces[i] = Scenes.Make("Piece", null, typeof(Rigidbody2D), typeof(MoveObj)).GetComponent<MoveObj>();
                piece.transform.position = new Vector3(2, 1, 0);
                Scenes.Set(piece, "objMove", piece.gameObject, "objTips", Scenes.Make("Tips"), "moveDirection", (MoveDirection)i);
            }
        });
        Engine.Frame();
        var (first, second) = (pieces[0], pieces[1]);
        var body = first.GetComponent<Rigidbody2D>();
        // At rest the piece is fully frozen, and only a press unlocks its allowed axis.
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, body.constraints);
        first.OnPointerDown(new PointerEventData { position = new Vector2(1.5f, 0) });
        Assert.True(Played("寿司华容道移动") == 1 && first.objTips.activeSelf);
        // For direction 0, the press frees only x and keeps y and rotation frozen.
        Assert.Equal(RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation, body.constraints);
        Input.Move(new Vector3(3, 5, 0));
        Engine.Frame();
        // The press at x 1.5 on a piece at x 2 leaves an offset of 0.5, so the pointer at x 3 puts
        // the piece at 3.5 while y stays 1.
        Assert.Equal(new Vector3(3.5f, 1, 0), first.transform.position);
        first.OnPointerExit(null);
        Assert.True(!first.objTips.activeSelf && body.constraints == RigidbodyConstraints2D.FreezeAll);
        // Finishing with star leaves the first piece in place, and moveRight slides the second
        // piece to x 6. A press after finishing keeps its tips hidden.
        first.Finished(FinishedDirection.star);
        second.Finished(FinishedDirection.moveRight);
        second.OnPointerDown(new PointerEventData());
        Engine.Run(1f);
        Assert.Equal((new Vector3(3.5f, 1, 0), new Vector3(6, 1, 0), false), (first.transform.position, second.transform.position, second.objTips.activeSelf));
    }

    [Fact]
    public void TouchTipsShowTurnAndClose()
    {
        Tips_Touch tips = null;
        Scene(() =>
        {
            tips = Scenes.Add<Tips_Touch>("Tips");
            var arrow = Scenes.Make("Arrow", tips.gameObject, typeof(SpriteRenderer), typeof(Animation));
            arrow.SetActive(false);
            Scenes.Set(tips, "objFinger", Scenes.Make("Finger", tips.gameObject), "animationTip", arrow.GetComponent<Animation>(), "spRotateArrow", new Sprite());
        });
        var anim = tips.animationTip;
        tips.ShowFinger(new Vector2(1, 1), 30);
        Assert.Equal((new Vector3(2, 0, 0), 30f), (tips.transform.position, tips.objFinger.transform.eulerAngles.z));
        tips.Show(Vector2.zero, MoveType.left);
        // MoveType.left turns the hint to z 270 and plays the move clip on the arrow, which is
        // shown.
        Assert.True(tips.transform.eulerAngles.z == 270 && anim.IsPlaying("提示移动") && anim.gameObject.activeSelf);
        tips.Show(Vector2.zero, MoveType.rotateLeft);
        // rotateLeft mirrors the hint on y and swaps in the rotate sprite.
        Assert.True(tips.transform.eulerAngles.y == 180 && anim.IsPlaying("提示旋转") && anim.GetComponent<SpriteRenderer>().sprite == tips.spRotateArrow);
        tips.Show(Vector2.zero, MoveType.press);
        tips.SetColor(Color.red);
        Assert.True(anim.IsPlaying("提示点击") && anim.GetComponent<SpriteRenderer>().color == Color.red);
        // Unnamed clicks are expected as children named Tip0 and Tip1, and the named call adds a
        // child named One.
        tips.ShowClicksOnPos(new[] { Vector2.zero, new Vector2(2, 0) }, Color.green);
        tips.ShowClicksOnPos(Vector2.one, Vector2.zero, "One");
        Assert.Equal(new Vector3(2, 1, 0), tips.transform.Find("Tip1").position);
        tips.CloseOneTip("One");
        Engine.Frame();
        // Removal takes a frame, and only the named tip goes while Tip0 remains.
        Assert.True(tips.transform.Find("One") == null && tips.transform.Find("Tip0"));
        tips.CloseAllClickTips();
        tips.Close();
        Engine.Frame();
        // After both close calls no more than the finger and the arrow remain, and both are
        // hidden.
        Assert.False(tips.transform.childCount > 2 || tips.objFinger.activeSelf || anim.gameObject.activeSelf);
    }

    [Fact]
    public void DragHintClosesOnThePressAndTheItemSettlesOnItsTargetOrGoesBack()
    {
        int finishes = 0;
        MessageCenter.AddMsgListener("FinishOne", m => finishes++);
        MoveToTarget_Base item = null;
        GameObject target = null, mask = null;
        Scene(() =>
        {
            var m = Scenes.Add<MaskManager>("Mask");
            mask = m.gameObject;
            Scenes.Set(m, "Point1", Scenes.Make("P1"), "Point2", Scenes.Make("P2"));
            m.Point2.transform.position = new Vector3(4, 0, 0);
            (target = Scenes.Make("Target", null, typeof(BoxCollider2D))).transform.position = new Vector3(5, 5, 0);
            item = Scenes.Make("Item", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(MoveToTarget_Base)).GetComponent<MoveToTarget_Base>();
            Scenes.Set(item, "Target", target, "AudioEffect", "按钮", "Offset", Vector3.up);
        });
        var finger = Finger_Tips.Instance.transform;
        // The finger hint travels from P1 toward P2 at x 4: near x 2 after 0.75 s and back below x
        // 0.5 after a further 0.8 s.
        Engine.Run(0.75f);
        var x = finger.position.x;
        Engine.Run(0.8f);
        Assert.True(x > 1.9f && x < 2.1f && finger.position.x < 0.5f);
        Input.Press(new Vector3(1, 2, 0));
        item.SendMessage("OnMouseDown");
        item.SendMessage("OnMouseDrag");
        // Grabbing hides the mask and the finger, raises sortingOrder to 10 and puts the item at
        // the pointer.
        Assert.False(mask.activeSelf || finger.gameObject.activeSelf || item.GetComponent<SpriteRenderer>().sortingOrder != 10 || item.transform.position != new Vector3(1, 2, 0));
        // A collider that is not the target followed by a release sends the item back to the
        // origin, with its collider off until it arrives.
        item.SendMessage("OnTriggerEnter2D", Scenes.Make("Other", null, typeof(BoxCollider2D)).GetComponent<Collider2D>());
        item.SendMessage("OnMouseUp");
        Assert.False(item.GetComponent<Collider2D>().enabled);
        Engine.Run(0.3f);
        Assert.True(item.transform.position == Vector3.zero && item.GetComponent<Collider2D>().enabled);
        Drop(item, target);
        Assert.True(item.transform.parent == target.transform && Played("按钮") == 1);
        Engine.Run(0.3f);
        // The item pulses to a scale of 1.2 and FinishOne fires once. It then returns to a scale
        // of 1 at the target (5,5) plus the up Offset, with sortingOrder 0.
        Assert.Equal((Vector3.one * 1.2f, 1), (item.transform.localScale, finishes));
        Engine.Run(0.2f);
        Assert.Equal((Vector3.one, new Vector3(5, 6, 0), 0), (item.transform.localScale, item.transform.position, item.GetComponent<SpriteRenderer>().sortingOrder));
    }
}
