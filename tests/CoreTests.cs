using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class CoreTests : GameTest
{
    [Fact]
    public void LoadNextSceneGoesThroughTheLoadingScreenAfterItsDelay()
    {
        Scenes.On("SceneLoading", Scenes.BuildLoading);
        Scene(() => { });
        SceneMgr.Instance.LoadNextScene("A");
        Assert.Equal(180, FramesUntil(() => Active == "SceneLoading"));
        var bone = Object.FindObjectOfType<DragonBones.UnityArmatureComponent>();
        Assert.Equal(104, FramesUntil(() => !bone.gameObject.activeSelf));
        Assert.Equal("Jump", bone.animation.lastAnimationName);
        Assert.Equal(1, FramesUntil(() => Active == "A"));
        SceneMgr.Instance.LoadNextScene("B", 0.5f);
        Assert.Equal(30, FramesUntil(() => Active == "SceneLoading"));
        Assert.Equal(105, FramesUntil(() => Active == "B"));
        SceneMgr.Instance.LoadNextScene("C", 5f, false);
        Assert.Equal(1, FramesUntil(() => Active == "SceneLoading"));
        Assert.Equal(105, FramesUntil(() => Active == "C"));
        SceneMgr.Instance.LoadNextScene("D", false);
        Assert.Equal(1, FramesUntil(() => Active == "SceneLoading"));
    }

    [Fact]
    public void LoadingScreenWithoutDestinationStays()
    {
        ExpectExceptions = true;
        SceneMgr.Instance.SceneName = null;
        Scenes.Load("SceneLoading", Scenes.BuildLoading);
        Engine.Run(3f);
        Assert.Equal("SceneLoading", Active);
    }

    [Fact]
    public void MessagesReachTheirListenersUntilRemoved()
    {
        var got = new List<string>();
        MessageCenter.DelMessageDelivery a = m => got.Add("a" + m.Key), b = m => got.Add("b" + (m == null ? "-" : m.Key));
        MessageCenter.AddMsgListener("X", a);
        MessageCenter.AddMsgListener("X", b);
        MessageCenter.DispatchMessage("X", new MessageEntity("k", 1));
        MessageCenter.RemoveMsgListener("X", a);
        MessageCenter.DispatchMessage("X");
        MessageCenter.DispatchMessage("");
        MessageCenter.DispatchMessage("Y");
        MessageCenter.ClearMsgListener();
        MessageCenter.DispatchMessage("X");
        Assert.Equal(new[] { "ak", "bk", "b-" }, got);
    }

    [Fact]
    public void ConfigReadsShippedJsonAndReportsBadPaths()
    {
        var data = ConfigManagerByJson.AnalysisJson<SpreadUIData>("Config/SpreadUIConfig");
        Assert.Equal(2, data.SpreadUIList.Count);
        Assert.Equal("com.example.gamea", data.SpreadUIList[0].Packname);
        Assert.Null(ConfigManagerByJson.AnalysisJson<SpreadUIData>(""));
        Assert.Contains("jsonPath IsNullOrEmpty", Log);
        var e = Assert.Throws<System.Exception>(() => ConfigManagerByJson.AnalysisJson<SpreadUIData>("Config/None"));
        Assert.StartsWith("JSon解析出错！", e.Message);
    }

    MoveObj Slider(MoveDirection direction)
    {
        MoveObj piece = null;
        Scene(() =>
        {
            piece = Scenes.Add<MoveObj>("Piece");
            piece.gameObject.AddComponent<Rigidbody2D>();
            piece.transform.position = new Vector3(2, 1, 0);
            Scenes.Set(piece, "objMove", piece.gameObject, "objTips", Scenes.Make("Tips"), "moveDirection", direction);
        });
        Engine.Frame();
        return piece;
    }

    [Fact]
    public void SlidingPieceFollowsThePointerOnItsAxisAndFreezesOnRelease()
    {
        var piece = Slider(MoveDirection.leftRight);
        var body = piece.GetComponent<Rigidbody2D>();
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, body.constraints);
        piece.OnPointerDown(new PointerEventData { position = new Vector2(1.5f, 0) });
        Assert.Equal(1, Count("AudioSource.Play(寿司华容道移动)"));
        Assert.True(piece.objTips.activeSelf);
        Assert.Equal(RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation, body.constraints);
        Input.Move(new Vector3(3, 5, 0));
        Engine.Frame();
        Assert.Equal(new Vector3(3.5f, 1, 0), piece.transform.position);
        piece.OnPointerExit(null);
        Assert.False(piece.objTips.activeSelf);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, body.constraints);
        Input.Move(new Vector3(6, 5, 0));
        Engine.Frame();
        Assert.Equal(3.5f, piece.transform.position.x);
    }

    [Fact]
    public void FinishedGlidesRightOrStaysStill()
    {
        var piece = Slider(MoveDirection.UpDown);
        piece.Finished(FinishedDirection.moveRight);
        piece.OnPointerDown(new PointerEventData());
        Engine.Run(1f);
        Assert.Equal(new Vector3(6, 1, 0), piece.transform.position);
        Assert.False(piece.objTips.activeSelf);
        piece = Slider(MoveDirection.UpDown);
        piece.Finished(FinishedDirection.star);
        Engine.Run(1f);
        Assert.Equal(new Vector3(2, 1, 0), piece.transform.position);
    }

    [Fact]
    public void TouchTipsShowTurnAndClose()
    {
        Tips_Touch tips = null;
        Scene(() =>
        {
            tips = Scenes.Add<Tips_Touch>("Tips");
            var anim = Scenes.Make("Arrow", tips.gameObject, typeof(SpriteRenderer), typeof(Animation));
            anim.SetActive(false);
            Scenes.Set(tips, "objFinger", Scenes.Make("Finger", tips.gameObject), "animationTip", anim.GetComponent<Animation>(),
                "spArrow", new Sprite(), "spRotateArrow", new Sprite());
        });
        var arrow = tips.animationTip;
        tips.ShowFinger(new Vector2(1, 1), 30);
        Assert.Equal(new Vector3(2, 0, 0), tips.transform.position);
        Assert.Equal(30f, tips.objFinger.transform.eulerAngles.z, 3);
        tips.Show(new Vector2(0, 0), MoveType.left);
        Assert.Equal(270f, tips.transform.eulerAngles.z, 3);
        Assert.True(arrow.IsPlaying("提示移动") && arrow.gameObject.activeSelf);
        tips.Show(new Vector2(0, 0), MoveType.rotateLeft);
        Assert.Equal(180f, tips.transform.eulerAngles.y, 3);
        Assert.True(arrow.IsPlaying("提示旋转"));
        Assert.Same(tips.spRotateArrow, arrow.GetComponent<SpriteRenderer>().sprite);
        tips.Show(new Vector2(0, 0), MoveType.press);
        Assert.True(arrow.IsPlaying("提示点击"));
        Assert.Same(tips.spArrow, arrow.GetComponent<SpriteRenderer>().sprite);
        tips.SetColor(Color.red);
        Assert.Equal(Color.red, arrow.GetComponent<SpriteRenderer>().color);
        tips.ShowClicksOnPos(new[] { new Vector2(0, 0), new Vector2(2, 0) }, Color.green);
        tips.ShowClicksOnPos(new Vector2(1, 1), Vector2.zero, "One");
        Assert.Equal(new Vector3(2, 1, 0), tips.transform.Find("Tip1").position);
        Assert.Equal(Color.green, tips.transform.Find("Tip1").GetChild(0).GetComponent<SpriteRenderer>().color);
        tips.CloseOneTip("One");
        Engine.Frame();
        Assert.Null(tips.transform.Find("One"));
        Assert.NotNull(tips.transform.Find("Tip0"));
        tips.CloseAllClickTips();
        tips.Close();
        Engine.Frame();
        Assert.Equal(2, tips.transform.childCount);
        Assert.False(tips.objFinger.activeSelf || arrow.gameObject.activeSelf);
    }

    MoveToTarget_Base DragScene(out GameObject target, out MaskManager mask)
    {
        MoveToTarget_Base item = null;
        GameObject t = null;
        MaskManager m = null;
        Scene(() =>
        {
            Scenes.Add<Finger_Tips>("Finger");
            m = Scenes.Add<MaskManager>("Mask");
            Scenes.Set(m, "Point1", Scenes.Make("P1"), "Point2", Scenes.Make("P2"));
            m.Point2.transform.position = new Vector3(4, 0, 0);
            t = Scenes.Make("Target", null, typeof(BoxCollider2D));
            t.transform.position = new Vector3(5, 5, 0);
            item = Scenes.Add<MoveToTarget_Base>("Item");
            item.gameObject.AddComponent<SpriteRenderer>();
            item.gameObject.AddComponent<BoxCollider2D>();
            Scenes.Set(item, "Target", t, "AudioEffect", "按钮", "FailAE", "失败", "Offset", new Vector3(0, 1, 0));
        });
        target = t;
        mask = m;
        return item;
    }

    [Fact]
    public void DragHintLoopsAndTheFirstPressClosesIt()
    {
        var item = DragScene(out _, out var mask);
        var finger = Finger_Tips.Instance.transform;
        Engine.Run(0.75f);
        Assert.Equal(2f, finger.position.x, 1);
        Engine.Run(0.8f);
        Assert.True(finger.position.x < 0.5f);
        item.SendMessage("OnMouseDown");
        Assert.False(mask.gameObject.activeSelf || finger.gameObject.activeSelf);
        Assert.Equal(10, item.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void DraggedItemSettlesOnItsTargetOrGoesBack()
    {
        var finishes = 0;
        MessageCenter.AddMsgListener("FinishOne", m => finishes++);
        var item = DragScene(out var target, out _);
        Engine.Frame();
        Input.Press(new Vector3(1, 2, 0));
        item.SendMessage("OnMouseDown");
        item.SendMessage("OnMouseDrag");
        Assert.Equal(new Vector3(1, 2, 0), item.transform.position);
        item.SendMessage("OnTriggerEnter2D", Scenes.Make("Other", null, typeof(BoxCollider2D)).GetComponent<Collider2D>());
        item.SendMessage("OnMouseUp");
        Assert.False(item.GetComponent<Collider2D>().enabled);
        Engine.Run(0.3f);
        Assert.Equal(Vector3.zero, item.transform.position);
        Assert.True(item.GetComponent<Collider2D>().enabled);
        Drop(item, target);
        Assert.Same(target.transform, item.transform.parent);
        Assert.Equal(1, Count("AudioSource.Play(按钮)"));
        Engine.Run(0.3f);
        Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), item.transform.localScale);
        Assert.Equal(1, finishes);
        Engine.Run(0.2f);
        Assert.Equal(Vector3.one, item.transform.localScale);
        Assert.Equal(new Vector3(5, 6, 0), item.transform.position);
        Assert.Equal(0, item.GetComponent<SpriteRenderer>().sortingOrder);
    }
}
