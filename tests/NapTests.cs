using System.Linq;
using DragonBones;
using Animation = UnityEngine.Animation;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NapTests : GameTest
{
    static readonly string[] Kids = { "兔子", "浣熊", "小熊", "小猫" };
    RoleSleepMgr mgr;
    RoleSleepCtrl[] kids;
    QuiltCtrl[] quilts;
    SheepLampCtrl[] lamps;
    GameObject dark, other;

    static string Playing(Component c) { return c.GetComponentInChildren<UnityArmatureComponent>(true).animation.lastAnimationName; }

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
            Scenes.Add<Finger_Tips>("Finger");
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
            kids = Kids.Select((n, i) =>
            {
                var kid = Item<RoleSleepCtrl>(n, new Vector3(3 * i, 2, 0));
                kid.Target = Scenes.Make("Bed" + i, null, typeof(BoxCollider2D));
                kid.Target.transform.position = new Vector3(3 * i, -2, 0);
                return kid;
            }).ToArray();
            quilts = kids.Select((k, i) =>
            {
                var q = Item<QuiltCtrl>("Quilt" + i, new Vector3(3 * i, 6, 0));
                q.GetComponent<Collider2D>().enabled = false;
                Scenes.Set(q, "Target", k.gameObject, "RoleName", k.name);
                return q;
            }).ToArray();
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

    void BedAll()
    {
        foreach (var kid in kids) Drop(kid, kid.Target);
        Engine.Run(2.5f);
    }

    void QuiltAll()
    {
        foreach (var q in quilts.Reverse()) { Drop(q, q.Target); Engine.Run(0.5f); }
    }

    [Fact]
    public void KidsGoToBedThenQuiltsDrop()
    {
        Build();
        Assert.Equal(1, Count("AudioSource.Play(午休1)"));
        Assert.True(Finger_Tips.Instance.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 2, 0), Finger_Tips.Instance.transform.position);
        var kid = kids[1];
        Drop(kid, other);
        Assert.Equal("Idle", Playing(kid));
        Assert.Equal(1, Count("AudioSource.Play(失败)"));
        Engine.Run(0.3f);
        Assert.Equal(new Vector3(3, 2, 0), kid.transform.position);
        kid.SendMessage("OnMouseDown");
        Assert.Equal("Lift", Playing(kid));
        kid.SendMessage("OnTriggerEnter2D", kid.Target.GetComponent<Collider2D>());
        Engine.Run(0.3f);
        Assert.Same(kid.Target.transform, kid.transform.parent);
        Assert.Equal(new Vector3(3, -1.5f, 0), kid.transform.position);
        Assert.Equal("Sleepy", Playing(kid));
        Assert.Equal(1, Count("AudioSource.Play(按钮)"));
        Assert.False(Finger_Tips.Instance.gameObject.activeSelf);
        foreach (var k in kids.Where(k => k != kid)) Drop(k, k.Target);
        Engine.Run(0.85f);
        Assert.Equal(new[] { 0f, 6f, 6f }, quilts.Where((q, i) => i != 1).Select(q => q.transform.localPosition.y));
        Engine.Run(1.5f);
        Assert.Equal(new[] { 0f, 0.5f, 1f, 1.5f }, quilts.Select(q => q.transform.localPosition.y));
        Assert.Equal(new[] { false, false, false, true }, quilts.Select(q => q.GetComponent<Collider2D>().enabled));
        var finger = Finger_Tips.Instance.transform.position;
        Assert.True(finger.x == 9 && finger.y < 1.5f && finger.y > -1.5f);
    }

    [Fact]
    public void QuiltsPutKidsToSleepThenTheLightsComeOn()
    {
        Build();
        BedAll();
        var q = quilts[3];
        Drop(q, other);
        Assert.Equal(1, Count("AudioSource.Play(失败)"));
        Engine.Run(0.3f);
        Assert.Equal(1.5f, q.transform.localPosition.y, 4);
        Drop(q, q.Target);
        Assert.Equal("Unfold", Playing(q));
        Engine.Run(0.3f);
        Assert.Equal("After", Playing(q));
        Assert.Equal("Sleep", Playing(kids[3]));
        Assert.True(quilts[2].GetComponent<Collider2D>().enabled);
        Drop(quilts[1], quilts[1].Target);
        Engine.Run(0.3f);
        Assert.Equal("newAnimation", Playing(kids[1]));
        Drop(quilts[2], quilts[2].Target);
        Drop(quilts[0], quilts[0].Target);
        Engine.Run(0.8f);
        Assert.True(dark.activeSelf);
        Assert.Equal(3.6f, GameObject.Find("Moon").transform.localPosition.y, 4);
        Assert.Equal("On", Playing(GameObject.Find("Moon").transform));
        Assert.All(lamps, l => Assert.True(Playing(l) == "TurnOn" && l.transform.GetChild(1).gameObject.activeSelf));
        Assert.Equal(new Vector3(1, -1, 0), Tips_Touch.Instance.transform.position);
        Assert.Equal(1, Count("AudioSource.Play(催眠曲背景)"));
    }

    [Fact]
    public void LampsTurnOffThenMosquitoesFlyAndDie()
    {
        Build();
        lamps[0].SendMessage("OnMouseDown");
        Assert.Null(Playing(lamps[0]));
        BedAll();
        QuiltAll();
        foreach (var lamp in lamps) lamp.SendMessage("OnMouseDown");
        lamps[0].SendMessage("OnMouseDown");
        Assert.All(lamps, l => Assert.True(Playing(l) == "TurnOff" && !l.transform.GetChild(1).gameObject.activeSelf));
        Assert.False(Tips_Touch.Instance.objFinger.activeSelf);
        Assert.Equal(18, dark.GetComponent<SpriteRenderer>().sortingOrder);
        Engine.Frame();
        var m = GameObject.Find("M0").transform;
        var from = m.position;
        Engine.Frame();
        Engine.Frame();
        Assert.InRange((m.position - from).magnitude, 2.5f / 60 - 1e-3f, 2.5f / 30 + 1e-3f);
        Assert.True(Mathf.Abs(m.position.x) <= 8 && Mathf.Abs(m.position.y) <= 4.5f);
        int gameOver = 0, anim = 0;
        MessageCenter.AddMsgListener("ShowGameOverEffect", e => gameOver++);
        MessageCenter.AddMsgListener("PLAY_GAMEOVER_ANIM", e => anim++);
        foreach (var name in new[] { "M0", "M1", "M2" })
            for (int i = 0; i < 3; i++) GameObject.Find(name).SendMessage("OnMouseDown");
        Assert.Equal(9, Count("AudioSource.Play(拍打)"));
        Assert.Equal("Hit", Playing(m));
        Engine.Run(1f);
        Assert.Null(GameObject.Find("M0"));
        Assert.Equal(1, Count("AudioSource.Stop(催眠曲背景)"));
        Assert.Equal((1, 0), (gameOver, anim));
        Engine.Run(2.5f);
        Assert.Equal(1, anim);
    }

    GameEnd End(bool random, params string[] voices)
    {
        GameEnd end = null;
        Scene(() =>
        {
            end = Scenes.Add<GameEnd>("GameEnd");
            var prefabs = new[] { "Step", "Step1", "Step" }.Select(left =>
            {
                var root = Engine.Prefab(new GameObject("Cartoon"));
                var ga = root.AddComponent<Game_Animations>();
                var sides = new[] { left, "newAnimation" }.Select(n =>
                {
                    var side = Scenes.Make(n == left ? "Left" : "Right", root, typeof(Animation), typeof(UnityArmatureComponent));
                    side.GetComponent<UnityArmatureComponent>().animationNames.Add(n);
                    side.SetActive(false);
                    return side.GetComponent<Animation>();
                }).ToArray();
                var title = Scenes.Add<Text>("Title", root);
                title.color = new Color(1, 1, 1, 0);
                title.gameObject.SetActive(false);
                Scenes.Set(ga, "animationLeft", sides[0], "animationRight", sides[1], "imgs", new[] { Scenes.Add<Image>("Img", root) },
                    "_btnSkip", Scenes.Make("Skip", root, typeof(Image), typeof(Button)).GetComponent<Button>(), "_txtTitle", title);
                return root;
            }).ToArray();
            Scenes.Set(end, "prefAnimations", prefabs, "IsRandom", random, "Voices", voices,
                "colors", new[] { Color.red }, "BtnColors", new[] { Color.green });
        });
        Engine.Frame();
        MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM");
        Engine.Frame();
        return end;
    }

    [Fact]
    public void GameOverCartoonPlaysItsSidesThenGoesOnByPlayTimes()
    {
        var end = End(false, "午休1", "土豆沙拉1");
        var ga = end.GetComponentInChildren<Game_Animations>();
        var left = ga.animationLeft.GetComponent<UnityArmatureComponent>();
        var right = ga.animationRight.GetComponent<UnityArmatureComponent>();
        Assert.Same(end.transform, ga.transform.parent);
        Assert.Equal(Color.red, ga.imgs[0].color);
        Assert.Equal(Color.green, ga.transform.Find("Skip").GetComponent<Image>().color);
        Engine.Run(0.5f);
        Assert.Equal(1f, ga.transform.Find("Title").GetComponent<Text>().color.a);
        Engine.Run(0.4f);
        Assert.True(ga.animationLeft.isPlaying);
        Assert.Equal("Step", left.animation.lastAnimationName);
        Assert.Null(right.animation.lastAnimationName);
        Engine.Run(1f);
        Assert.Equal("newAnimation", right.animation.lastAnimationName);
        Assert.Equal(1, Count("AudioSource.Play(土豆沙拉1)"));
        Engine.Run(1f);
        Assert.Equal(("Step", "Step"), (left.animation.lastAnimationName, right.animation.lastAnimationName));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayTimes"));
        Assert.Equal("SceneLoading", Active);
        Assert.Equal("关卡选择", SceneMgr.Instance.SceneName);
    }

    [Fact]
    public void GameOverSkipGoesOnAtOnceByPlayTimes()
    {
        foreach (var (times, scene, next) in new[] { (1, "ShotGame", -1), (-1, "关卡选择", -1) })
        {
            PlayerPrefs.SetInt("PlayTimes", times);
            Random.InitState(times);
            var ga = End(true).GetComponentInChildren<Game_Animations>();
            ga.transform.Find("Skip").GetComponent<Button>().onClick.Invoke();
            Engine.Frame();
            Assert.Equal(("SceneLoading", scene, next), (Active, SceneMgr.Instance.SceneName, PlayerPrefs.GetInt("PlayTimes")));
            Assert.Equal(1, Count("AudioSource.Stop("));
            Log.Clear();
        }
    }
}
