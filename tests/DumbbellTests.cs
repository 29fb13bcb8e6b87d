using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DumbbellTests : GameTest
{
    Do_UIManager ui;
    Do_LevelManager level;
    Scrollbar Bar { get { return ui.transform.Find("Scrollbar").GetComponent<Scrollbar>(); } }
    Transform Part(string path) { return level.Do_Level[level.index].transform.Find(path); }

    void Build()
    {
        Scene(() =>
        {
            ui = Scenes.Add<Do_UIManager>("Canvas");
            Scenes.Add<Text>("Text", ui.gameObject);
            Scenes.Make("AgainLevel", ui.gameObject).SetActive(false);
            Scenes.Add<Scrollbar>("Scrollbar", ui.gameObject);
            foreach (var f in new[] { "nextLevelbtn", "againLevelbtn", "next", "last" }) Engine.SetField(ui, f, Scenes.Add<Button>(f, ui.gameObject));
            var clear = Scenes.Make("Clear", ui.gameObject);
            clear.SetActive(false);
            Scenes.Add<Animator>("Camera");
            Scenes.Add<ParticleSystem>("PlayerRespawn");
            Scenes.Add<ParticleSystem>("PlayerRespawn1");
            var bg = Scenes.Add<Do_BG>("BG");
            bg.gameObject.AddComponent<SpriteRenderer>();
            bg.do_bg = Enumerable.Range(0, 10).Select(i => new Sprite { name = "bg" + i }).ToArray();
            Scenes.Add<SpriteRenderer>("Icon", bg.gameObject);
            level = Scenes.Add<Do_LevelManager>("Level");
            level.Do_Level = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                var root = level.Do_Level[i] = Scenes.Make("Level" + i, level.gameObject);
                root.SetActive(false);
                var d = Scenes.Make("Dumbbell", root, typeof(Do_Dumbbell));
                var t = Scenes.Make("target", root, typeof(BoxCollider2D), typeof(Do_Target));
                t.tag = "target";
                t.transform.position = new Vector3(5, 0, 0);
                Scenes.Set(t.GetComponent<Do_Target>(), "levelManager", level, "targetcount", 1);
                foreach (var (parent, tag) in new[] { (d, "dumbbell"), (t, null), (d, "dumbbelr"), (t, null) })
                {
                    var end = Scenes.Make(tag == "dumbbelr" || parent == t && parent.transform.childCount == 1 ? "Right" : "Left", parent,
                        typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Do_dumbbell1));
                    end.tag = tag ?? "Untagged";
                    end.transform.localPosition = new Vector3(parent.transform.childCount == 1 ? -1 : 1, 0, 0);
                }
                foreach (var tag in new[] { "coin", "coin", "clock" }) Scenes.Make(tag, root, typeof(BoxCollider2D)).tag = tag;
            }
            Scenes.Set(level, "nextLevelUI", new[] { clear }, "t", Scenes.Add<Text>("LevelText"), "bg", bg);
        });
        Engine.Frame();
        Engine.Frame();
    }

    static void Tap(bool overUI = false)
    {
        Input.Press(Vector3.zero, overUI);
        Engine.Frame();
        Input.Release();
        Engine.Frame();
    }

    void Touch(string path, string other, string message = "OnTriggerEnter2D")
    {
        Part(path).SendMessage(message, Part(other).GetComponent<Collider2D>());
    }

    [Fact]
    public void TapsTurnTheDumbbellRoundAlternateEndsAndWallsFlipIt()
    {
        Build();
        var d = Part("Dumbbell");
        Input.Press(Vector3.zero);
        Engine.Frame();
        Assert.Equal(354f, d.eulerAngles.z, 3);
        Assert.Equal(new Vector3(-1, 0, 0), Part("Dumbbell/Left").position);
        Input.Release();
        Engine.Frame();
        Assert.Equal(351f, d.eulerAngles.z, 3);
        var right = Part("Dumbbell/Right").position;
        Tap();
        Assert.Equal(0f, d.eulerAngles.z, 3);
        Assert.Equal(right, Part("Dumbbell/Right").position);
        d.SendMessage("OnCollisionEnter2D", new Collision2D(Scenes.Make("Wall", null, typeof(BoxCollider2D)).GetComponent<Collider2D>()));
        Engine.Frame();
        Assert.Equal(3f, d.eulerAngles.z, 3);
    }

    [Fact]
    public void PickupsCountAndTheLastTargetClearsTheLevel()
    {
        PlayerPrefs.SetInt("Do_Level", 1);
        Build();
        Tap();
        Touch("Dumbbell", "coin");
        Assert.Equal("1", ui.transform.Find("Text").GetComponent<Text>().text);
        Assert.False(Part("coin").gameObject.activeSelf);
        Engine.Run(0.5f);
        Touch("Dumbbell", "clock");
        Assert.Equal(1f, Bar.size);
        var left = Part("Dumbbell/Left").GetComponent<SpriteRenderer>();
        var sprite = left.sprite = new Sprite();
        Touch("target", "Dumbbell/Left");
        Touch("Dumbbell/Left", "target", "OnTriggerStay2D");
        Assert.Equal(Color.green, left.color);
        left.sprite = new Sprite();
        Touch("target", "Dumbbell/Right");
        Bar.size = 0.5f;
        Tap();
        Assert.Equal(2, Count("ParticleSystem.Play(PlayerRespawn"));
        Assert.InRange(Bar.size, 0.66f, 0.69f);
        Assert.False(Part("target").gameObject.activeSelf);
        Assert.True(left.color == Color.white && left.sprite == sprite);
        Assert.True(level.nextLevelUI[0].activeSelf);
        var (z, size) = (Part("Dumbbell").eulerAngles.z, Bar.size);
        Engine.Frame();
        Assert.Equal((z, size), (Part("Dumbbell").eulerAngles.z, Bar.size));
        Assert.Equal(1, Count("Call(ShowOppoAD)"));
        Tap();
        Part("Dumbbell/Left").SendMessage("OnTriggerExit2D", Part("target").GetComponent<Collider2D>());
        Assert.Equal(Color.white, left.color);
        ui.LastLevelbtn();
        Touch("Dumbbell", "coin");
        Assert.Equal("1", ui.transform.Find("Text").GetComponent<Text>().text);
    }

    [Fact]
    public void OddLevelClearShowsNoAd()
    {
        Build();
        Touch("target", "Dumbbell/Left");
        Touch("target", "Dumbbell/Right");
        Tap();
        Assert.True(level.nextLevelUI[0].activeSelf);
        Assert.Equal(0, Count("ShowOppoAD"));
    }

    [Fact]
    public void TimeBarDrainsAfterTheFirstTapAndFailsOnce()
    {
        ExpectExceptions = true;
        Build();
        Tap(true);
        Engine.Run(0.5f);
        Assert.Equal(1f, Bar.size);
        Tap();
        Assert.Equal(1f - 2f / 60, Bar.size, 3);
        Engine.Run(1f);
        Assert.Equal(0f, Bar.size);
        Assert.Equal(1, Count("Animator.SetTrigger(Camera)"));
        Assert.Equal(1, Count("AudioSource.Play(心跳)"));
        Assert.True(ui.transform.Find("AgainLevel").gameObject.activeSelf);
        var z = Part("Dumbbell").eulerAngles.z;
        Engine.Run(1f);
        Assert.Equal(z, Part("Dumbbell").eulerAngles.z);
        Assert.Equal(1, Count("AudioSource.Play(失败)"));
        Assert.Equal(1, Count("Call(ShowOppoAD)"));
    }

    [Fact]
    public void LevelButtonsMoveBetweenLevelsAndPutThemBack()
    {
        Build();
        var text = ui.transform.Find("Text").GetComponent<Text>();
        Tap();
        Touch("Dumbbell", "coin");
        Engine.Run(1f);
        var first = level.Do_Level[0].transform;
        ui.next.OnPointerClick(null);
        Engine.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("Do_coin"));
        Assert.Equal(1, PlayerPrefs.GetInt("Do_Level"));
        Assert.True(level.Do_Level[1].activeSelf && !first.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, first.Find("Dumbbell").position);
        Assert.Equal(1f, Bar.size);
        Assert.Equal(0.05f, ui.speed);
        Assert.Equal("2", level.t.text);
        ui.last.OnPointerClick(null);
        ui.last.OnPointerClick(null);
        Assert.Equal(0, PlayerPrefs.GetInt("Do_Level"));
        Tap();
        Touch("Dumbbell", "coin");
        Assert.Equal("2", text.text);
        Engine.Run(0.5f);
        ui.againLevelbtn.onClick.Invoke();
        Assert.Equal("1", text.text);
        Assert.True(Part("coin").gameObject.activeSelf);
        Assert.Equal(Vector3.zero, Part("Dumbbell").position);
        var bg = level.bg.GetComponent<SpriteRenderer>().sprite;
        var icon = level.bg.transform.GetChild(0).GetComponent<SpriteRenderer>();
        Assert.Equal("bg" + (int.Parse(bg.name.Substring(2)) + 5), icon.sprite.name);
        Assert.Equal(0.4f, icon.color.a);
        ui.Back();
        Engine.Frame();
        Assert.Equal("关卡选择", Active);
        Assert.Equal(1, Count("AudioSource.Play(按钮)"));
        PlayerPrefs.SetInt("Do_Level", 1);
        Build();
        Assert.Equal(1, level.index);
    }
}
