/*
 * Drives the nap scene, where kids are dragged into beds, quilts onto kids, lamps are switched and
 * mosquitoes are swatted, and then the game-over cartoon. Build creates four kid, bed and quilt
 * sets spaced three units apart in x, plus four lamps, a moon, a hidden dark mask and three hidden
 * mosquitoes, and keeps them in fields. Playing reads the last animation started on the first
 * armature under a component, including inactive ones. End builds a GameEnd with a one-cartoon
 * prefab and sends PLAY_GAMEOVER_ANIM to start it.
 */
using System.Linq;
using DragonBones;
using Animation = UnityEngine.Animation;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NapTests : GameTest
{
    /// <summary>
    /// Used as the kids' object names and, through RoleName, to link each quilt to its kid.
    /// </summary>
    static readonly string[] Kids = { "兔子", "浣熊", "小熊", "小猫" };
    RoleSleepMgr mgr;
    RoleSleepCtrl[] kids;
    QuiltCtrl[] quilts;
    SheepLampCtrl[] lamps;
    GameObject dark, other;

    static string Playing(Component c) { return c.GetComponentInChildren<UnityArmatureComponent>(true).animation.lastAnimationName; }

    /// <summary>
    /// Places a draggable at the given point with an armature child named Bone; the half-unit
    /// Offset sets where it rests on its target.
    /// </summary>
    static T Item<T>(string name, Vector3 at) where T : MoveToTarget_Base
    {
        var item = Scenes.Add<T>(name);
        item.gameObject.AddComponent<BoxCollider2D>();
        item.transform.position = at;
        Scenes.Add<UnityArmatureComponent>("Bone", item.gameObject);
        Scenes.Set(item, "AudioEffect", "按钮", "FailAE", "失败", "Offset", new Vector3(0, 0.5f, 0));
        return item;
    }

    void Build()
    {
        Scene(() =>
        {
            var tips = Scenes.Add<Tips_Touch>("Tips");
            Scenes.Set(tips, "objFinger", Scenes.Make("F", tips.gameObject), "animationTip", Scenes.Add<Animation>("A", tips.gameObject));
            other = Scenes.Make("Floor", null, typeof(BoxCollider2D));
            mgr = Scenes.Add<RoleSleepMgr>("Mgr");
            dark = Scenes.Make("Dark", null, typeof(SpriteRenderer));
            dark.SetActive(false);
            var moon = Scenes.Make("Moon");
            Scenes.Add<UnityArmatureComponent>("Bone", moon);
            var flies = Scenes.Make("Mosquitoes");
            for (int i = 0; i < 3; i++) Scenes.Add<UnityArmatureComponent>("Bone", Scenes.Add<MosquitoCtrl>("M" + i, flies).gameObject);
            flies.SetActive(false);
            (kids, quilts) = (new RoleSleepCtrl[4], new QuiltCtrl[4]);
            for (int i = 0; i < 4; i++)
            {
                // Kid i is at (3i, 2) and its bed at (3i, -2), so kid 1 is at x 3.
                var kid = kids[i] = Item<RoleSleepCtrl>(Kids[i], new Vector3(3 * i, 2, 0));
                (kid.Target = Scenes.Make("Bed", null, typeof(BoxCollider2D))).transform.position = new Vector3(3 * i, -2, 0);
                // Quilt i starts at (3i, 6) with its collider off, and targets kid i.
                var q = quilts[i] = Item<QuiltCtrl>("Quilt", new Vector3(3 * i, 6, 0));
                q.GetComponent<Collider2D>().enabled = false;
                Scenes.Set(q, "Target", kid.gameObject, "RoleName", kid.name);
            }
            // The first lamp is "绵羊灯" and the others are L1 to L3. Each lamp has two light
            // children, so GetChild(1) is _light2.
            lamps = new[] { "绵羊灯", "L1", "L2", "L3" }.Select(n =>
            {
                var lamp = Scenes.Add<SheepLampCtrl>(n);
                Scenes.Add<UnityArmatureComponent>("Bone", lamp.gameObject);
                Scenes.Set(lamp, "_light1", Scenes.Make("a", lamp.gameObject), "_light2", Scenes.Make("b", lamp.gameObject));
                return lamp;
            }).ToArray();
            Scenes.Set(mgr, "_darkMask", dark, "_moonLight", moon, "_mosquito", flies, "_quilts", quilts.Select(q => q.gameObject).ToArray());
        });
        Engine.Frame();
    }

    [Fact]
    public void KidsGoToBedThenQuiltsDrop()
    {
        Build();
        // The opening voice has played once, and the finger hint starts on kid 0 at (0, 2, 0).
        Assert.True(Played("午休1") == 1 && Finger_Tips.Instance.transform.position == new Vector3(0, 2, 0));
        var kid = kids[1];
        Drop(kid, other);
        Engine.Run(0.3f);
        Assert.Equal(("Idle", 1), (Playing(kid), Played("失败")));
        // A press alone starts "Lift". No release is sent after the trigger, yet the kid still
        // goes to bed.
        kid.SendMessage("OnMouseDown");
        Assert.Equal("Lift", Playing(kid));
        kid.SendMessage("OnTriggerEnter2D", kid.Target.GetComponent<Collider2D>());
        Engine.Run(0.3f);
        // The kid is reparented to the bed at the bed plus Offset, (3,-1.5,0), plays "Sleepy" and
        // hides the finger.
        Assert.Equal((kid.Target.transform, new Vector3(3, -1.5f, 0), "Sleepy", 1, false),
            (kid.transform.parent, kid.transform.position, Playing(kid), Played("按钮"), Finger_Tips.Instance.gameObject.activeSelf));
        foreach (var k in kids.Where(k => k != kid)) Drop(k, k.Target);
        Engine.Run(0.85f);
        // At 0.85 s quilt 0 has dropped to y 0 while quilt 2 is still at 6.
        Assert.True(quilts[0].transform.localPosition.y == 0 && quilts[2].transform.localPosition.y == 6);
        Engine.Run(1.5f);
        var finger = Finger_Tips.Instance.transform.position;
        // By 2.35 s the quilts sit at 0, 0.5, 1 and 1.5, and only the last quilt's collider is on;
        // the finger is on it at x 9 = 3·3.
        Assert.Equal("0:False,0.5:False,1:False,1.5:True", string.Join(",", quilts.Select(q => q.transform.localPosition.y + ":" + q.GetComponent<Collider2D>().enabled)));
        Assert.True(finger.x == 9 && finger.y < 1.5f && finger.y > -1.5f);
    }

    [Fact]
    public void QuiltsPutKidsToSleepThenLampsGoOffAndMosquitoesDie()
    {
        Build();
        lamps[0].SendMessage("OnMouseDown");
        // Clicking a lamp before the kids are asleep starts no animation.
        Assert.Null(Playing(lamps[0]));
        foreach (var kid in kids) Drop(kid, kid.Target);
        Engine.Run(2.5f);
        var q = quilts[3];
        var bone = q.GetComponentInChildren<UnityArmatureComponent>();
        for (int i = 0; i < 2; i++) { Drop(q, other); Engine.Run(0.3f); }
        // After two failed drops quilt 3 is back at y 1.5 with sorting order 0, and the failure
        // sound has played twice.
        Assert.Equal((2, 1.5f, 0), (Played("失败"), q.transform.localPosition.y, bone.sortingOrder));
        Drop(q, q.Target);
        Assert.Equal(("Unfold", 0), (Playing(q), bone.sortingOrder));
        Engine.Run(0.3f);
        // A good drop plays "Unfold" at once, then "After" 0.3 s later; kid 3 sleeps and quilt 2's
        // collider turns on.
        Assert.Equal(("After", "Sleep", true), (Playing(q), Playing(kids[3]), quilts[2].GetComponent<Collider2D>().enabled));
        Drop(quilts[1], quilts[1].Target);
        Engine.Run(0.3f);
        Assert.Equal("newAnimation", Playing(kids[1]));
        Drop(quilts[2], quilts[2].Target);
        Drop(quilts[0], quilts[0].Target);
        Engine.Run(0.8f);
        var moon = GameObject.Find("Moon").transform;
        // With all kids covered, the dark mask shows and the moon is at y 3.6 playing "On".
        Assert.True(dark.activeSelf && moon.localPosition.y == 3.6f && Playing(moon) == "On");
        Assert.All(lamps, l => Assert.True(Playing(l) == "TurnOn" && l.transform.GetChild(1).gameObject.activeSelf));
        // All lamps turn on with their second light shown, the touch tip moves to (1,-1,0), and
        // the lullaby has started once.
        Assert.True(Tips_Touch.Instance.transform.position == new Vector3(1, -1, 0) && Played("催眠曲背景") == 1);
        foreach (var lamp in lamps) lamp.SendMessage("OnMouseDown");
        // Every lamp is clicked once and then lamp 0 again, and all end on "TurnOff" with the
        // light hidden.
        lamps[0].SendMessage("OnMouseDown");
        Assert.All(lamps, l => Assert.True(Playing(l) == "TurnOff" && !l.transform.GetChild(1).gameObject.activeSelf));
        Assert.Equal((false, 18), (Tips_Touch.Instance.objFinger.activeSelf, dark.GetComponent<SpriteRenderer>().sortingOrder));
        Engine.Frame();
        var m = GameObject.Find("M0").transform;
        var from = m.position;
        Engine.Frame();
        Engine.Frame();
        // Over two frames the mosquito moves between 2.5/60 and 2.5/30 units, with a tolerance of
        // 1e-3.
        Assert.InRange((m.position - from).magnitude, 2.5f / 60 - 1e-3f, 2.5f / 30 + 1e-3f);
        Assert.True(Mathf.Abs(m.position.x) <= 8 && Mathf.Abs(m.position.y) <= 4.5f);
        int gameOver = 0, anim = 0;
        MessageCenter.AddMsgListener("ShowGameOverEffect", e => gameOver++);
        MessageCenter.AddMsgListener("PLAY_GAMEOVER_ANIM", e => anim++);
        // Three clicks on each mosquito give nine swat sounds and leave M0 playing "Hit".
        foreach (var name in new[] { "M0", "M1", "M2" })
            for (int i = 0; i < 3; i++) GameObject.Find(name).SendMessage("OnMouseDown");
        Assert.Equal((9, "Hit"), (Played("拍打"), Playing(m)));
        Engine.Run(1f);
        // One second later M0 is gone, the lullaby stop is logged once and ShowGameOverEffect has
        // fired. PLAY_GAMEOVER_ANIM is not sent until the later run.
        Assert.Equal((null, 1, 1, 0), (GameObject.Find("M0"), Count("AudioSource.Stop(催眠曲背景)"), gameOver, anim));
        Engine.Run(2.5f);
        Assert.Equal(1, anim);
    }

    GameEnd End(bool random, params string[] voices)
    {
        GameEnd end = null;
        Scene(() =>
        {
            end = Scenes.Add<GameEnd>("GameEnd");
            // The cartoon root is a prefab holding two hidden sides named Step and newAnimation;
            // each side's armature lists its own name as an animation.
            var root = Engine.Prefab(new GameObject("Cartoon"));
            var sides = new[] { "Step", "newAnimation" }.Select(n =>
            {
                var side = Scenes.Make(n, root, typeof(Animation), typeof(UnityArmatureComponent));
                side.GetComponent<UnityArmatureComponent>().animationNames.Add(n);
                side.SetActive(false);
                return side.GetComponent<Animation>();
            }).ToArray();
            var title = Scenes.Add<Text>("Title", root);
            title.color = new Color(1, 1, 1, 0);
            title.gameObject.SetActive(false);
            Scenes.Set(root.AddComponent<Game_Animations>(), "animationLeft", sides[0], "animationRight", sides[1], "imgs", new[] { Scenes.Add<Image>("Img", root) },
                "_btnSkip", Scenes.Make("Skip", root, typeof(Image), typeof(Button)).GetComponent<Button>(), "_txtTitle", title);
            // The colors go to the cartoon's images and the button colors go to the skip button,
            // as the first assertion checks.
            Scenes.Set(end, "prefAnimations", new[] { root }, "IsRandom", random, "Voices", voices,
                "colors", new[] { Color.red }, "BtnColors", new[] { Color.green });
        });
        Engine.Frame();
        // The message is sent after one frame, and one more frame runs so the cartoon exists under
        // GameEnd when End returns.
        MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM");
        Engine.Frame();
        return end;
    }

    [Fact]
    public void GameOverCartoonPlaysItsSidesThenGoesOnByPlayTimesOrAtOnceOnSkip()
    {
        var end = End(false, "午休1", "土豆沙拉1");
        var ga = end.GetComponentInChildren<Game_Animations>();
        var left = ga.animationLeft.GetComponent<UnityArmatureComponent>();
        var right = ga.animationRight.GetComponent<UnityArmatureComponent>();
        Assert.Equal((end.transform, Color.red, Color.green), (ga.transform.parent, ga.imgs[0].color, ga.transform.Find("Skip").GetComponent<Image>().color));
        Engine.Run(0.5f);
        // The title, which starts transparent, has faded to alpha 1 by 0.5 s.
        Assert.Equal(1f, ga.transform.Find("Title").GetComponent<Text>().color.a);
        Engine.Run(0.4f);
        // At 0.9 s the left side is playing "Step" and the right side has not started.
        Assert.Equal((true, "Step", null), (ga.animationLeft.isPlaying, left.animation.lastAnimationName, right.animation.lastAnimationName));
        Engine.Run(1f);
        // At 1.9 s the right side plays "newAnimation" and the second voice has played once.
        Assert.Equal(("newAnimation", 1), (right.animation.lastAnimationName, Played("土豆沙拉1")));
        Engine.Run(1f);
        Assert.Equal(("Step", "Step"), (left.animation.lastAnimationName, right.animation.lastAnimationName));
        // At 2.9 s PlayTimes is saved as 1 and SceneLoading is heading for "关卡选择".
        Assert.Equal((1, "SceneLoading", "关卡选择"), (PlayerPrefs.GetInt("PlayTimes"), Active, SceneMgr.Instance.SceneName));
        // Random cartoons are skipped at once: a saved PlayTimes of 1 leads to "ShotGame" and -1
        // leads to "关卡选择", and both leave PlayTimes at -1.
        foreach (var (times, scene) in new[] { (1, "ShotGame"), (-1, "关卡选择") })
        {
            PlayerPrefs.SetInt("PlayTimes", times);
            End(true).GetComponentInChildren<Game_Animations>().transform.Find("Skip").GetComponent<Button>().onClick.Invoke();
            Engine.Frame();
            Assert.Equal(("SceneLoading", scene, -1), (Active, SceneMgr.Instance.SceneName, PlayerPrefs.GetInt("PlayTimes")));
        }
        Assert.Equal(2, Count("AudioSource.Stop(准备工作1)"));
    }
}
