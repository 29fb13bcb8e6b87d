/*
 * Tests the opening cartoon, the sound settings, the about, more-games and expanding menus, and
 * the contact, like, ad and game-over panels. Most effects are seen through the log: sound plays,
 * URL openings and native Call entries, counted with Count, Played and Index. The settings test
 * also shows that mute flags survive an Engine.Reset, by building the scene a second time with the
 * same AudioManager state.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void OpeningCartoonEndsIntoTheMenus()
    {
        Scenes.Load(Scenes.Opening, Scenes.BuildOpening);
        Engine.Frame();
        var skip = GameObject.Find("Skip");
        // The skip button is tinted away from white, and the background music has been logged
        // exactly once as a looping play.
        Assert.True(skip.GetComponent<Image>().color != Color.white && Played("1_BGM, loop") == 1);
        Assert.Equal("Step", Object.FindObjectOfType<UnityArmatureComponent>().animation.lastAnimationName);
        Engine.Run(1f);
        // After one second the skip button and the cartoon are gone and the three menu canvases
        // exist.
        Assert.True(!skip.activeSelf && !GameObject.Find("Cartoon") && GameObject.Find("TgCanvas") && GameObject.Find("XyCanvas") && GameObject.Find("StartCanvas"));
        Engine.Run(1f);
        var voices = new[] { "入口_大家好", "游戏入口1", "游戏入口2", "游戏入口3" }.Select(v => Index("Play(" + v)).ToArray();
        // The first index is found and the indices are strictly increasing, so all four voices
        // were logged in this order.
        Assert.True(voices[0] >= 0 && voices.SequenceEqual(voices.Distinct().OrderBy(i => i)) && VoiceManager.Instance.IsFinishEffect);
    }

    [Fact]
    public void SettingsFlipTheMutesThatOutliveTheAudioManager()
    {
        SpreadUI ui = null;
        var audio = AudioManager.Instance;
        // Format: three AudioManager mute flags, a space, the three toggle states, a space, and
        // the manager AudioSource's mute flag.
        string State() => $"{audio.IsMuteBGM()}{audio.IsMuteEffect()}{audio.IsMuteVoice()} {ui.togBGM.isOn}{ui.togEffect.isOn}{ui.togVoice.isOn} {audio.GetComponent<AudioSource>().mute}";
        // Builds the settings scene, checks the first frame against the expected state string, and
        // leaves ui pointing at the new SpreadUI.
        void Start(string state)
        {
            Scene(() =>
            {
                ui = Scenes.Add<SpreadUI>("Spread");
                foreach (var field in new[] { "togBGM", "togEffect", "togVoice" })
                {
                    var toggle = Scenes.Add<Toggle>(field, ui.gameObject);
                    // Each toggle change sends "OnClick" plus the field name without "tog", so
                    // togBGM calls OnClickBGM.
                    toggle.onValueChanged.AddListener(on => ui.SendMessage("OnClick" + field.Substring(3)));
                    Engine.SetField(ui, field, toggle);
                }
            });
            Engine.Frame();
            Assert.Equal(state, State());
        }
        PlayerPrefs.SetInt("MuteBGM", 1);
        // With MuteBGM saved as 1, BGM starts muted: its toggle is off, the other two toggles are
        // on, and the AudioSource is muted.
        Start("TrueFalseFalse FalseTrueTrue True");
        ui.togVoice.OnPointerClick(null);
        var panel = Scenes.Make("Panel");
        ui.Close(panel);
        Assert.False(panel.activeSelf);
        ui.Show(panel);
        ui.togEffect.OnPointerClick(null);
        // Clicking the voice and effect toggles mutes those channels too, so all flags are true
        // and all toggles are off. Close and Show hide and reshow the panel.
        Assert.Equal(("TrueTrueTrue FalseFalseFalse True", true, 4), (State(), panel.activeSelf, Played("点击音效2")));
        Engine.Reset();
        // After a full reset a fresh AudioManager.Instance is still muted, and the rebuilt scene
        // shows the same all-muted state.
        Assert.True((audio = AudioManager.Instance).GetComponent<AudioSource>().mute);
        Start("TrueTrueTrue FalseFalseFalse True");
    }

    [Fact]
    public void AboutUsMoreGamesAndTheExpandingMenuOpenTheirPages()
    {
        GameObject scroll = null, container = null, panel = null;
        Button[] close = new Button[2];
        Transform item = null, slot = null;
        RectTransform games = null;
        Scene(() =>
        {
            (games = (RectTransform)Scenes.Make("Games", null, typeof(RectTransform)).transform).anchoredPosition = new Vector2(100, 5);
            (slot = Scenes.Make("Slot").transform).localPosition = new Vector3(0, 150, 0);
            // The expanding menu has one slot at (0,150,0), one item, and the mini-game panel,
            // whose anchored x starts at 100.
            Scenes.Set(Scenes.Make("MoreBtn", null, typeof(Button), typeof(UIMoreMgr)).GetComponent<UIMoreMgr>(), "_trans", new[] { slot },
                "_Items", new[] { item = Scenes.Make("Item").transform }, "_goMiniGame", games.gameObject);
            foreach (var n in new[] { "关于我们", "隐私协议", "更多二级" }) Scenes.Add<Button>(n);
            (scroll = Scenes.Make("Scroll")).SetActive(false);
            Scenes.Set(Scenes.Add<UIAboutUsMgr>("About"), "_btnClose", close[0] = Scenes.Add<Button>("Close"), "_goScroll", scroll);
            (panel = Scenes.Make("Panel")).transform.localPosition = new Vector3(0, 1200, 0);
            // The panel starts at y 1200, off screen; the item prefab needs an Image for the
            // sprite check.
            Scenes.Set(Scenes.Add<MoreUIMgr>("More"), "_container", container = Scenes.Make("Container"), "_goPre", Engine.Prefab(new GameObject("Item", typeof(Image))),
                "_uiMore", Scenes.Add<UI_More>("UiMore"), "_goTarget", panel, "_btnClose", close[1] = Scenes.Add<Button>("Close"));
        });
        Engine.Frame();
        GameObject.Find("关于我们").GetComponent<Button>().onClick.Invoke();
        GameObject.Find("隐私协议").GetComponent<Button>().onClick.Invoke();
        // About shows the scroll, and the privacy button logs exactly one URL opening.
        Assert.True(scroll.activeSelf && Count("Application.OpenURL(http://") == 1);
        close[0].onClick.Invoke();
        Assert.False(scroll.activeSelf);
        var show = GameObject.Find("更多二级").GetComponent<Button>();
        show.onClick.Invoke();
        Engine.Run(0.8f);
        var items = container.transform;
        // Within 0.8 s the panel has slid to y 0 and the container holds "Game A" and "Game B";
        // the second one uses the sprite "GameB".
        Assert.Equal((0f, "Game A", "Game B", "GameB"), (panel.transform.localPosition.y, items.GetChild(0).name, items.GetChild(1).name, items.GetChild(1).GetComponent<Image>().sprite.name));
        // Clicking the second game logs a RateUs call with its package name.
        items.GetChild(1).GetComponent<EventTriggerListener>().OnPointerClick(null);
        close[1].onClick.Invoke();
        Engine.Run(0.8f);
        Assert.Equal(1200f, panel.transform.position.y);
        show.onClick.Invoke();
        Engine.Run(0.8f);
        // Opening the list a second time still leaves two children, so the list is not filled
        // twice.
        Assert.Equal((2, 1, 6), (items.childCount, Count("Call(RateUs, , com.example.gameb)"), Played("按钮")));
        var button = GameObject.Find("MoreBtn").GetComponent<Button>();
        // The item starts at scale zero; the first press moves it to the slot at full scale and
        // slides the games panel to x -460.
        Assert.Equal(Vector3.zero, item.localScale);
        button.onClick.Invoke();
        Engine.Run(0.5f);
        Assert.Equal((new Vector3(0, 150, 0), Vector3.one, -460f), (item.localPosition, item.localScale, games.anchoredPosition.x));
        button.onClick.Invoke();
        Engine.Run(0.3f);
        // The second press puts the item back at the origin at scale zero and returns the panel to
        // x 100; the click sound has played twice.
        Assert.Equal((Vector3.zero, Vector3.zero, 100f, 2), (item.localPosition, item.localScale, games.anchoredPosition.x, Played("点击音效1")));
    }

    [Fact]
    public void ContactLikeAdsAndTheScorePanel()
    {
        UI_ContactUs contact = null;
        UI_LikeUs like = null;
        UI_ShowAd ad = null;
        GameObject all = null;
        Scene(() =>
        {
            (contact, like, ad) = (Scenes.Add<UI_ContactUs>("Contact"), Scenes.Add<UI_LikeUs>("Like"), Scenes.Add<UI_ShowAd>("Ad"));
            (all = Scenes.Make("All")).SetActive(false);
            Scenes.Set(Scenes.Add<GameOverMgr>("Over"), "_goAll", all, "_txtScore", Scenes.Add<Text>("Score"), "_txtBestScore", Scenes.Add<Text>("Best"),
                "_btnRetry", Scenes.Add<Button>("Retry"));
        });
        Engine.Frame();
        // Each action is started with the game paused and must leave Time.timeScale at 1.
        foreach (System.Action call in new System.Action[] { contact.SendEmail, contact.SendQQ, contact.Back, like.LikeUs, like.DontLikeUs })
        {
            Time.timeScale = 0;
            call();
            Assert.Equal(1f, Time.timeScale);
        }
        // Each native call is logged once; only one of LikeUs and DontLikeUs logs a RateUs call.
        Assert.Equal((1, 1, 1), (Count("Call(SendEmail, support@studio.example)"), Count("Call(SendQQMsg, 10001)"), Count("Call(RateUs, , ")));
        ad.Show(true);
        Engine.SetField(ad, "strDateTime", System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"));
        ad.Show(true);
        // Across the first Show(true) and a second one after moving strDateTime one day ahead,
        // only one ad call is logged.
        Assert.Equal(1, Count("Call(ShowOppoAD)"));
        ad.Show(false);
        ad.isShowAd = false;
        ad.Show(false);
        // The two Show(false) calls, the second with isShowAd cleared, add exactly one more ad
        // call.
        Assert.Equal(2, Count("Call(ShowOppoAD)"));
        PlayerPrefs.SetInt("BestScore", 99);
        MessageCenter.DispatchMessage("SHOW_GAME_OVER", new MessageEntity(null, 42));
        // The message carries the score 42, and the best score shown comes from the saved value
        // 99.
        Assert.Equal((true, "42", "99"), (all.activeSelf, GameObject.Find("Score").GetComponent<Text>().text, GameObject.Find("Best").GetComponent<Text>().text));
        GameObject.Find("Retry").GetComponent<Button>().onClick.Invoke();
        Engine.Run(0.45f);
        Assert.True(all.activeSelf);
        Engine.Run(0.1f);
        // The panel is still shown at 0.45 s. By 0.55 s it is destroyed (it compares equal to
        // null) and the Test scene is loaded again.
        Assert.True(all == null && Active == "Test");
    }
}
