/*
 * Checks three steps of the bee mini-game: colouring with two kinds of brush collider, cutting the
 * wings by dragging a draw mask, and snapping the bee parts onto their targets. Each test builds
 * its objects inside Scene, which assigns serialized fields by name through Scenes.Set. It then
 * moves time forward with Engine.Frame and Engine.Run and asserts on object state, played audio
 * and counted messages. The expected timings therefore rest on the delays those fields set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BeeTests : GameTest
{
    [Fact]
    public void ColouringStepsLeadToTheCutWings()
    {
        // Declared outside the Scene lambda so the test body can use objects that are created
        // during setup.
        HandlerCollider brush = null, quick = null;
        GameObject[] colors = null;
        GameObject wing = null, paint = null;
        Scene(() =>
        {
            var mgr = Scenes.Add<MakeTheBeesMgr>("Mgr");
            // Four colour objects start hidden together with the wing, and they are expected to
            // appear as the steps finish.
            colors = Enumerable.Range(0, 4).Select(i => Scenes.Make("Color" + i)).ToArray();
            foreach (var c in colors.Append(wing = Scenes.Make("Wing"))) c.SetActive(false);
            Scenes.Set(mgr, "_goColors", colors, "_goZhiTong", Scenes.Make("Tube"), "_goColor", paint = Scenes.Make("Paint"), "_goCutWing", wing);
            // The two brushes differ only in IsDestroyImmediate: false is expected to fade over
            // time, and true is expected to finish within one frame.
            foreach (var immediate in new[] { false, true })
            {
                var b = Scenes.Add<HandlerCollider>("Brush");
                // A stainCount of 2 means two ItemCol triggers complete a brush, and postFinished
                // names the message that the posted counter listens for.
                Scenes.Set(b, "stainCount", 2, "sr", Scenes.Add<SpriteRenderer>("Sr"), "DestroyOnOver", true, "DestroyDelayTime", 0.5f,
                    "IsDestroyImmediate", immediate, "DestroyObj", Scenes.Make("Stain"), "postFinished", "Posted", "AudioEffect", "按钮");
                if (immediate) quick = b; else brush = b;
            }
        });
        Engine.Frame();
        // After the first frame the intro clip should have played once and the finger hint should
        // rest at the origin.
        Assert.True(Played("做蜜蜂1") == 1 && Finger_Tips.Instance.transform.position == Vector3.zero);
        int steps = 0, posted = 0;
        MessageCenter.AddMsgListener("FINISH_STEP", m => steps++);
        MessageCenter.AddMsgListener("Posted", m => posted++);
        var points = Enumerable.Range(0, 4).Select(i => Scenes.Add<BoxCollider2D>("P")).ToArray();
        foreach (var p in points) p.tag = "ItemCol";
        // Two of the four points go to the slow brush, and the first point it touches is expected
        // to be hidden at once.
        brush.SendMessage("OnTriggerEnter2D", points[0]);
        brush.SendMessage("OnTriggerEnter2D", points[1]);
        Assert.False(points[0].gameObject.activeSelf);
        Engine.Run(0.5f);
        // After 0.5 s the alpha is expected to be 0.5 with no FINISH_STEP yet. Rounding to three
        // places absorbs frame-step error.
        Assert.Equal((0.5, 0), (System.Math.Round(brush.sr.material.color.a, 3), steps));
        // The extra 0.52 s carries the fade past its end, and one FINISH_STEP and one Posted
        // message are then expected.
        Engine.Run(0.52f);
        Assert.Equal((1, 1), (steps, posted));
        Engine.Run(1f);
        Assert.True(brush.DestroyObj == null && colors[0].activeSelf && Finger_Tips.Instance.transform.position.y == 3);
        quick.SendMessage("OnTriggerEnter2D", points[2]);
        quick.SendMessage("OnTriggerEnter2D", points[3]);
        Engine.Frame();
        // The immediate brush completes within one frame. Four triggers across both brushes give
        // 按钮 played four times, and steps and posted reach 2 each.
        Assert.True(quick.DestroyObj == null && (quick.sr.material.color.a, steps, posted, Played("按钮")) == (1f, 2, 2, 4));
        // Three FINISH_STEP messages are dispatched by hand, each followed by one second.
        for (int i = 0; i < 3; i++) { MessageCenter.DispatchMessage("FINISH_STEP"); Engine.Run(1f); }
        Assert.True(colors.All(c => c.activeSelf) && Finger_Tips.Instance.transform.position.y == -3);
        Engine.Run(1f);
        // The paint object is expected to be destroyed while the cut wing is still hidden, and the
        // wing appears one second later.
        Assert.True(paint == null && !wing.activeSelf);
        Engine.Run(1f);
        Assert.True(wing.activeSelf);
    }

    [Fact]
    public void CuttingDrawsPooledBrushesAlongTheHandlerAndTwoCutsFinish()
    {
        CutDrawMask mask = null;
        CutWingMgr mgr = null;
        GameObject handler = null;
        Scene(() =>
        {
            // The CutDrawMask sits on a camera object and takes its brush prefab and the handler
            // it follows from fields.
            mask = Scenes.Make("CutCamera", null, typeof(Camera), typeof(CutDrawMask)).GetComponent<CutDrawMask>();
            Scenes.Set(mask, "brush", Engine.Prefab(new GameObject("Brush")), "objHandler", handler = Scenes.Make("Handler"));
            mgr = Scenes.Add<CutWingMgr>("Wings");
            Scenes.Set(mgr, "_cutRight", Scenes.Make("CutRight"), "_sr", Scenes.Add<SpriteRenderer>("Sr"), "_wingLeft", Scenes.Make("WL"), "_wingRight", Scenes.Make("WR"));
            foreach (var n in new[] { "CutRight", "WL", "WR" }) GameObject.Find(n).SetActive(false);
        });
        var events = "";
        mask.onStartDraw += p => events += "start,";
        mask.drawing += p => events += p.x + ",";
        mask.onEndDraw += p => events += "end";
        // The press at the origin plus two idle frames make the stroke start at x 0.
        Input.Press(Vector3.zero);
        Engine.Frame();
        Engine.Frame();
        handler.transform.localPosition = new Vector3(2, 0, 0);
        Engine.Frame();
        var brushes = Enumerable.Range(0, mask.transform.childCount).Select(i => mask.transform.GetChild(i));
        // Moving the handler from 0 to 2 gives brushes at x = 2·t² for t = 0, 0.25, 0.5, 0.75, 1,
        // so they are spaced unevenly.
        Assert.Equal(new[] { 0f, 0.125f, 0.5f, 1.125f, 2f }, brushes.Select(b => b.position.x));
        Assert.True(brushes.All(b => b.localScale == Vector3.one * 0.5f && !b.gameObject.activeSelf));
        handler.transform.localPosition = new Vector3(3, 0, 0);
        Engine.Frame();
        Input.Release();
        Engine.Frame();
        // The child count stays at five after the second move. The drawing callback reports x 2
        // and then x 3, between start and end.
        Assert.Equal((5, "start,2,3,end"), (mask.transform.childCount, events));
        // The first FinishSewing only shows CutRight, and the second one reveals both wings.
        MessageCenter.DispatchMessage("FinishSewing");
        Assert.True(GameObject.Find("CutRight") && !GameObject.Find("WL"));
        MessageCenter.DispatchMessage("FinishSewing");
        Assert.True(GameObject.Find("WL") && GameObject.Find("WR"));
        Engine.Run(1f);
        Assert.True(GameObject.Find("Sr").GetComponent<SpriteRenderer>().material.color.a >= 1);
        Engine.Run(2f);
        // Two more seconds go through the loading scene toward 拼蜜蜂.
        Assert.Equal(("SceneLoading", "拼蜜蜂"), (Active, SceneMgr.Instance.SceneName));
    }

    [Fact]
    public void BeePartsSnapToTheirTargetsAndTheBeeFliesAway()
    {
        BeeItemCtrl[] parts = null;
        GameObject head = null, body = null;
        Scene(() =>
        {
            var mgr = Scenes.Add<BeePuzzleMgr>("Mgr");
            Scenes.Set(mgr, "_beeHead", head = Scenes.Make("Head"), "_beeBody", body = Scenes.Make("Body"));
            body.SetActive(false);
            // Six parts are placed under the head, and part i's only target sits at (i, 1, 0).
            parts = new[] { "蜜蜂触角", "a", "b", "c", "d", "e" }.Select((n, i) =>
            {
                var part = Scenes.Add<BeeItemCtrl>(n, head);
                part.gameObject.AddComponent<BoxCollider2D>();
                var target = Scenes.Make("T" + n, head, typeof(BoxCollider2D));
                target.transform.position = new Vector3(i, 1, 0);
                Scenes.Set(part, "Targets", new[] { target }, "Tips", new[] { Scenes.Make("Tip", null, typeof(SpriteRenderer)) },
                    "AudioEffect", "按钮", "FailAE", "失败", "Offset", Vector3.up);
                return part;
            }).ToArray();
        });
        // Time is run forward before the first interaction.
        Engine.Run(0.77f);
        var first = parts[0];
        var tip = first.Tips[0].GetComponent<SpriteRenderer>();
        first.SendMessage("OnMouseDown");
        // Pressing a part should move the finger hint to about y 0.5 and show the part's tip fully
        // opaque.
        Assert.Equal((0.5, 1f), (System.Math.Round(Finger_Tips.Instance.transform.position.y, 1), tip.color.a));
        // Touching another part's target and then releasing counts as a failure: the tip hides and
        // 失败 plays once.
        first.SendMessage("OnTriggerEnter2D", parts[1].Targets[0].GetComponent<Collider2D>());
        first.SendMessage("OnMouseUp");
        Assert.Equal((0f, 1), (tip.color.a, Played("失败")));
        // A correct drop disables both colliders, hides the finger and makes the target the part's
        // parent.
        Drop(first, first.Targets[0]);
        Assert.False(first.GetComponent<Collider2D>().enabled || first.Targets[0].GetComponent<Collider2D>().enabled || Finger_Tips.Instance.gameObject.activeSelf);
        Assert.Same(first.Targets[0].transform, first.transform.parent);
        foreach (var p in parts.Skip(1)) Drop(p, p.Targets[0]);
        Engine.Run(0.5f);
        // The first part settles at its target (0,1,0) plus an Offset of up, which gives (0,2,0).
        // The six drops play 按钮 six times.
        Assert.Equal((new Vector3(0, 2, 0), 6, true), (first.transform.position, Played("按钮"), body.activeSelf));
        Engine.Run(1.5f);
        // The head is expected to move to (0, 2.3), shrink to 0.6 and be parented to the body.
        Assert.Equal((new Vector3(0, 2.3f, 0), Vector3.one * 0.6f, body.transform), (head.transform.position, head.transform.localScale, head.transform.parent));
        Engine.Run(2f);
        Assert.Equal(10f, body.transform.position.y);
        Engine.Run(3f);
        // The body rises to y 10, and three seconds later the scene loads 保护蜜蜂 through the loading
        // scene.
        Assert.Equal(("SceneLoading", "保护蜜蜂"), (Active, SceneMgr.Instance.SceneName));
    }
}
