/*
 * Covers a dumbbell level game: a UI manager with a coin text, a time scrollbar and buttons, and a
 * level manager with two levels. Each level holds a two-ended dumbbell, a two-ended target, two
 * coins and a clock. Build creates the scene and runs two frames, Tap presses and releases with
 * one frame each, and Touch sends a trigger message from one part of the current level to another.
 * Part resolves paths against level.Do_Level[level.index], so it follows level switches.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DumbbellTests : GameTest
{
    Do_UIManager ui;
    Do_LevelManager level;
    Scrollbar Bar { get { return ui.transform.Find("Scrollbar").GetComponent<Scrollbar>(); } }
    string Coins { get { return ui.transform.Find("Text").GetComponent<Text>().text; } }
    Transform Part(string path) { return level.Do_Level[level.index].transform.Find(path); }

    void Build()
    {
        Scene(() =>
        {
            ui = Scenes.Add<Do_UIManager>("Canvas");
            Scenes.Add<Text>("Text", ui.gameObject);
            Scenes.Add<Scrollbar>("Scrollbar", ui.gameObject);
            // The four buttons are created as children and stored in the UI manager's fields by
            // name.
            foreach (var f in new[] { "nextLevelbtn", "againLevelbtn", "next", "last" }) Engine.SetField(ui, f, Scenes.Add<Button>(f, ui.gameObject));
            GameObject again = Scenes.Make("AgainLevel", ui.gameObject), clear = Scenes.Make("Clear", ui.gameObject);
            again.SetActive(false);
            clear.SetActive(false);
            Scenes.Add<Animator>("Camera");
            Scenes.Add<ParticleSystem>("PlayerRespawn");
            Scenes.Add<ParticleSystem>("PlayerRespawn1");
            var bg = Scenes.Make("BG", null, typeof(SpriteRenderer), typeof(Do_BG)).GetComponent<Do_BG>();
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
                // On each parent the first end made is Left at x -1 and the second is Right at x
                // 1. The dumbbell ends carry the tags dumbbell and dumbbelr, and the target ends
                // have none.
                foreach (var (parent, tag) in new[] { (d, "dumbbell"), (d, "dumbbelr"), (t, ""), (t, "") })
                {
                    var end = Scenes.Make(parent.transform.childCount == 0 ? "Left" : "Right", parent, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Do_dumbbell1));
                    end.tag = tag;
                    end.transform.localPosition = new Vector3(end.name == "Left" ? -1 : 1, 0, 0);
                }
                // Find returns the first coin, so the second coin never takes part. The clock is
                // moved to (1,1,1) so the reset check can notice it.
                foreach (var tag in new[] { "coin", "coin", "clock" }) Scenes.Make(tag, root, typeof(BoxCollider2D)).tag = tag;
                root.transform.Find("clock").position = Vector3.one;
            }
            Scenes.Set(level, "nextLevelUI", new[] { clear }, "t", Scenes.Add<Text>("LevelText"), "bg", bg);
        });
        Engine.Frame();
        Engine.Frame();
    }

    static void Tap(bool overUI = false, bool touch = true)
    {
        Input.Press(Vector3.zero, overUI, touch);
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
        // While pressed the dumbbell turns 6 degrees clockwise, to 354, about its Left end, which
        // stays at (-1,0,0).
        Assert.Equal((354f, new Vector3(-1, 0, 0)), (d.eulerAngles.z, Part("Dumbbell/Left").position));
        Input.Release();
        Engine.Frame();
        Assert.Equal(351f, d.eulerAngles.z, 3);
        var right = Part("Dumbbell/Right").position;
        Tap();
        // The next tap pivots on the other end: the Right end stays fixed while z returns to 0.
        Assert.Equal((0f, right), (d.eulerAngles.z, Part("Dumbbell/Right").position));
        d.SendMessage("OnCollisionEnter2D", new Collision2D(Scenes.Make("Wall", null, typeof(BoxCollider2D)).GetComponent<Collider2D>()));
        Engine.Frame();
        // A wall collision reverses the turn, so the angle rises to 3 instead of falling.
        Assert.Equal(3f, d.eulerAngles.z, 3);
        Touch("target", "Dumbbell/Left");
        Touch("target", "Dumbbell/Right");
        Tap();
        // Touching both target ends and tapping shows the clear UI, with no ad call yet on level
        // 0.
        Assert.True(level.nextLevelUI[0].activeSelf && Count("ShowOppoAD") == 0);
        ui.againLevelbtn.onClick.Invoke();
        Tap();
        Assert.Equal(new Vector3(-1, 0, 0), Part("Dumbbell/Left").position);
    }

    [Fact]
    public void PickupsCountAndTheLastTargetClearsTheLevel()
    {
        // The level manager starts on level 1.
        PlayerPrefs.SetInt("Do_Level", 1);
        Build();
        Tap();
        Touch("Dumbbell", "coin");
        Assert.Equal(("1", false), (Coins, Part("coin").gameObject.activeSelf));
        Engine.Run(0.5f);
        Touch("Dumbbell", "clock");
        Assert.Equal(1f, Bar.size);
        var left = Part("Dumbbell/Left").GetComponent<SpriteRenderer>();
        var sprite = left.sprite = new Sprite();
        Touch("target", "Dumbbell/Left");
        // OnTriggerStay with the target turns the Left end green.
        Touch("Dumbbell/Left", "target", "OnTriggerStay2D");
        Assert.Equal(Color.green, left.color);
        left.sprite = new Sprite();
        Touch("target", "Dumbbell/Right");
        Bar.size = 0.5f;
        Tap();
        // A bar set to 0.5 is expected to read about two thirds after the clearing tap.
        Assert.InRange(Bar.size, 0.66f, 0.69f);
        Assert.True(Count("ParticleSystem.Play(PlayerRespawn") == 2 && !Part("target").gameObject.activeSelf && level.nextLevelUI[0].activeSelf);
        // The end returns to white and to the sprite it had when it touched the target, not the
        // one assigned afterward.
        Assert.True(left.color == Color.white && left.sprite == sprite);
        var (z, size) = (Part("Dumbbell").eulerAngles.z, Bar.size);
        Engine.Frame();
        // After clearing, one more frame changes neither the rotation nor the bar.
        Assert.Equal((z, size), (Part("Dumbbell").eulerAngles.z, Bar.size));
        Assert.Equal(1, Count("Call(ShowOppoAD)"));
        Touch("Dumbbell/Left", "target", "OnTriggerExit2D");
        ui.LastLevelbtn();
        Touch("Dumbbell", "coin");
        // After moving back a level, a coin still counts from 1 and the end stays white.
        Assert.Equal((Color.white, "1"), (left.color, Coins));
    }

    [Fact]
    public void TimeBarDrainsAfterTheFirstTapAndFailsOnce()
    {
        Build();
        // A tap over the UI does not start the timer, so the bar stays full.
        Tap(true);
        Engine.Run(0.5f);
        Assert.Equal(1f, Bar.size);
        Tap(false, false);
        // The two frames of a non-touch tap drain 2/60. A full bar therefore lasts 60 frames, one
        // second at 60 frames per second.
        Assert.Equal(1f - 2f / 60, Bar.size, 3);
        Engine.Run(1f);
        // Running out triggers the camera animation, the heartbeat clip and the AgainLevel panel,
        // once each.
        Assert.Equal((0f, 1, 1, true), (Bar.size, Count("Animator.SetTrigger(Camera)"), Played("心跳"), ui.transform.Find("AgainLevel").gameObject.activeSelf));
        var z = Part("Dumbbell").eulerAngles.z;
        Engine.Run(1f);
        // After failing, the dumbbell stops turning, and 失败 and the ad play only once.
        Assert.Equal((z, 1, 1), (Part("Dumbbell").eulerAngles.z, Played("失败"), Count("Call(ShowOppoAD)")));
    }

    [Fact]
    public void LevelButtonsMoveBetweenLevelsAndPutThemBack()
    {
        Build();
        Tap();
        Touch("Dumbbell", "coin");
        Engine.Run(1f);
        var first = level.Do_Level[0].transform;
        ui.next.OnPointerClick(null);
        Engine.Frame();
        // Next saves the coin count and the new level, resets the old level's dumbbell, refills
        // the bar and shows level number 2.
        Assert.Equal((1, 1, Vector3.zero, 1f, 0.05f, "2"), (PlayerPrefs.GetInt("Do_coin"), PlayerPrefs.GetInt("Do_Level"), first.Find("Dumbbell").position, Bar.size, ui.speed, level.t.text));
        Assert.True(level.Do_Level[1].activeSelf && !first.gameObject.activeSelf);
        ui.last.OnPointerClick(null);
        ui.last.OnPointerClick(null);
        // Two presses of the last button from level 1 stop at level 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Do_Level"));
        Tap();
        Touch("Dumbbell", "coin");
        Assert.Equal("2", Coins);
        Engine.Run(0.5f);
        ui.againLevelbtn.onClick.Invoke();
        // Again resets the coin text to the saved count of 1 and puts the coin, dumbbell and clock
        // back.
        Assert.True(Coins == "1" && Part("coin").gameObject.activeSelf && Part("Dumbbell").position == Vector3.zero && Part("clock").position == Vector3.one);
        var bg = level.bg.GetComponent<SpriteRenderer>().sprite;
        var icon = level.bg.transform.GetChild(0).GetComponent<SpriteRenderer>();
        // The icon is expected to show the background five indices on from the current one, at
        // alpha 0.4.
        Assert.Equal(("bg" + (int.Parse(bg.name.Substring(2)) + 5), 0.4f), (icon.sprite.name, icon.color.a));
        ui.Back();
        Engine.Frame();
        Assert.Equal(("关卡选择", 1), (Active, Played("按钮")));
    }
}
