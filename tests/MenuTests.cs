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
        Assert.Contains(skip.GetComponent<Image>().color, new[] { Color.red, Color.green });
        Assert.Equal("Step", Object.FindObjectOfType<UnityArmatureComponent>().animation.lastAnimationName);
        Assert.Equal(1, Count("AudioSource.Play(1_BGM, loop)"));
        Engine.Run(1f);
        Assert.False(skip.activeSelf || GameObject.Find("Cartoon") != null);
        Assert.True(GameObject.Find("TgCanvas") && GameObject.Find("XyCanvas") && GameObject.Find("StartCanvas"));
        Engine.Run(1f);
        var voices = new[] { "入口_大家好", "游戏入口1", "游戏入口2", "游戏入口3" }.Select(v => Index("AudioSource.Play(" + v + ")")).ToArray();
        Assert.True(voices[0] >= 0 && voices.SequenceEqual(voices.OrderBy(i => i)) && voices.Distinct().Count() == 4);
        Assert.True(VoiceManager.Instance.IsFinishEffect);
    }

    [Fact]
    public void SettingsFlipTheMutesThatOutliveTheAudioManager()
    {
        SpreadUI ui = null;
        Scene(() =>
        {
            ui = Scenes.Add<SpreadUI>("Spread");
            foreach (var (field, on) in new[] { ("togBGM", true), ("togEffect", false), ("togVoice", true) })
            {
                var toggle = Scenes.Add<Toggle>(field, ui.gameObject);
                toggle.isOn = on;
                Engine.SetField(ui, field, toggle);
            }
        });
        AudioManager.Instance.OnClickVoice();
        Engine.Frame();
        var audio = AudioManager.Instance;
        Assert.Equal((false, true, false), (audio.IsMuteBGM(), audio.IsMuteEffect(), audio.IsMuteVoice()));
        Assert.Equal((true, false, false), (ui.togBGM.isOn, ui.togEffect.isOn, ui.togVoice.isOn));
        ui.OnClickEffect();
        audio.PlayBGM("1_BGM");
        ui.OnClickBGM();
        Assert.True(audio.GetComponent<AudioSource>().mute);
        Assert.Equal(2, Count("AudioSource.Play(点击音效2)"));
        ui.OnClickEffect();
        ui.OnClickVoice();
        var panel = Scenes.Make("Panel");
        ui.Close(panel);
        Assert.False(panel.activeSelf);
        ui.Show(panel);
        Assert.True(panel.activeSelf && Count("AudioSource.Play(点击音效2)") == 2);
        Engine.Reset();
        Assert.Equal((true, true, true), (AudioManager.Instance.IsMuteBGM(), AudioManager.Instance.IsMuteEffect(), AudioManager.Instance.IsMuteVoice()));
        Assert.True(AudioManager.Instance.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void AboutUsOpensTheSiteAndThePrivacyScroll()
    {
        GameObject scroll = null;
        Button close = null;
        Scene(() =>
        {
            var mgr = Scenes.Add<UIAboutUsMgr>("About");
            Scenes.Add<Button>("关于我们");
            Scenes.Add<Button>("隐私协议");
            scroll = Scenes.Make("Scroll");
            scroll.SetActive(false);
            Scenes.Set(mgr, "_btnClose", close = Scenes.Add<Button>("Close"), "_goScroll", scroll);
        });
        Engine.Frame();
        GameObject.Find("关于我们").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, Count("Application.OpenURL(http://"));
        GameObject.Find("隐私协议").GetComponent<Button>().onClick.Invoke();
        Assert.True(scroll.activeSelf);
        close.onClick.Invoke();
        Assert.False(scroll.activeSelf);
        Assert.Equal(3, Count("AudioSource.Play(按钮)"));
    }

    [Fact]
    public void MoreGamesListFillsOnceAndOpensTheChosenApp()
    {
        GameObject container = null, panel = null;
        Button close = null;
        Scene(() =>
        {
            var mgr = Scenes.Add<MoreUIMgr>("More");
            Scenes.Add<Button>("更多二级");
            var item = Engine.Prefab(new GameObject("Item", typeof(Image)));
            panel = Scenes.Make("Panel");
            panel.transform.localPosition = new Vector3(0, 1200, 0);
            Scenes.Set(mgr, "_container", container = Scenes.Make("Container"), "_goPre", item, "_uiMore", Scenes.Add<UI_More>("UiMore"),
                "_goTarget", panel, "_btnClose", close = Scenes.Add<Button>("Close"));
        });
        Engine.Frame();
        var show = GameObject.Find("更多二级").GetComponent<Button>();
        show.onClick.Invoke();
        Engine.Run(0.8f);
        Assert.Equal(0f, panel.transform.localPosition.y);
        Assert.Equal(new[] { "Game A", "Game B" }, Enumerable.Range(0, 2).Select(i => container.transform.GetChild(i).name));
        Assert.Equal("GameB", container.transform.GetChild(1).GetComponent<Image>().sprite.name);
        container.transform.GetChild(1).GetComponent<EventTriggerListener>().OnPointerClick(null);
        Assert.Equal(1, Count("AndroidJavaObject.Call(RateUs, , com.example.gameb)"));
        close.onClick.Invoke();
        Engine.Run(0.8f);
        Assert.Equal(1200f, panel.transform.localPosition.y);
        show.onClick.Invoke();
        Engine.Run(0.8f);
        Assert.Equal(2, container.transform.childCount);
    }

    [Fact]
    public void ExpandingMenuTogglesItsItemsAndMovesTheMiniGames()
    {
        UIMoreMgr menu = null;
        Transform item = null, slot = null;
        RectTransform games = null;
        Scene(() =>
        {
            menu = Scenes.Add<UIMoreMgr>("MoreBtn");
            menu.gameObject.AddComponent<Button>();
            games = (RectTransform)Scenes.Make("Games", null, typeof(RectTransform)).transform;
            games.anchoredPosition = new Vector2(100, 5);
            (slot = Scenes.Make("Slot").transform).localPosition = new Vector3(0, 150, 0);
            Scenes.Set(menu, "_trans", new[] { slot }, "_Items", new[] { item = Scenes.Make("Item").transform }, "_goMiniGame", games.gameObject);
        });
        Engine.Frame();
        Assert.Equal(Vector3.zero, item.localScale);
        var button = menu.GetComponent<Button>();
        button.onClick.Invoke();
        Engine.Run(0.5f);
        Assert.Equal((new Vector3(0, 150, 0), Vector3.one, -460f), (item.localPosition, item.localScale, games.anchoredPosition.x));
        button.onClick.Invoke();
        Engine.Run(0.3f);
        Assert.Equal((Vector3.zero, Vector3.zero, 100f), (item.localPosition, item.localScale, games.anchoredPosition.x));
        Assert.Equal(2, Count("AudioSource.Play(点击音效1)"));
    }

    [Fact]
    public void MiniGameButtonsOpenTheirGames()
    {
        foreach (var (button, game) in new[] { ("Game2", "SuperRotater"), ("Game3", "ShotGame") })
        {
            Scenes.Load(Scenes.Opening, Scenes.BuildOpening);
            Engine.Frame();
            GameObject.Find("Skip").GetComponent<Button>().onClick.Invoke();
            Engine.Frame();
            GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
            Engine.Run(3f);
            Assert.Equal(("SceneLoading", game), (Active, SceneMgr.Instance.SceneName));
        }
        Assert.Equal(2, Count("AudioSource.Play(点击音效2)"));
    }

    [Fact]
    public void ContactLikeAndAdsReachTheAndroidSide()
    {
        UI_ContactUs contact = null;
        UI_LikeUs like = null;
        UI_ShowAd ad = null;
        Scene(() => { contact = Scenes.Add<UI_ContactUs>("Contact"); like = Scenes.Add<UI_LikeUs>("Like"); ad = Scenes.Add<UI_ShowAd>("Ad"); });
        Engine.Frame();
        foreach (System.Action call in new System.Action[] { contact.SendEmail, contact.SendQQ, contact.Back, like.LikeUs, like.DontLikeUs })
        {
            Time.timeScale = 0;
            call();
            Assert.Equal(1f, Time.timeScale);
        }
        Assert.Equal(1, Count("Call(SendEmail, support@studio.example)"));
        Assert.Equal(1, Count("Call(SendQQMsg, 10001)"));
        Assert.Equal(1, Count("Call(RateUs, , com.DranoRen.Kindergarten.mi)"));
        ad.Show(true);
        Engine.SetField(ad, "strDateTime", System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"));
        ad.Show(true);
        Assert.Equal(1, Count("Call(ShowOppoAD)"));
        ad.Show(false);
        ad.isShowAd = false;
        ad.Show(false);
        Assert.Equal(2, Count("Call(ShowOppoAD)"));
        Assert.Same(ad, UI_ShowAd.Instance);
    }

    [Fact]
    public void ScorePanelShowsAndRetryReloadsTheScene()
    {
        GameOverMgr mgr = null;
        Scene(() =>
        {
            mgr = Scenes.Add<GameOverMgr>("Over");
            var all = Scenes.Make("All", mgr.gameObject);
            all.SetActive(false);
            Scenes.Set(mgr, "_goAll", all, "_txtScore", Scenes.Add<Text>("Score"), "_txtBestScore", Scenes.Add<Text>("Best"),
                "_btnBack", Scenes.Add<Button>("Back"), "_btnRetry", Scenes.Add<Button>("Retry"));
        });
        Engine.Frame();
        PlayerPrefs.SetInt("BestScore", 99);
        MessageCenter.DispatchMessage("SHOW_GAME_OVER", new MessageEntity(null, 42));
        Assert.True(mgr.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(("42", "99"), (GameObject.Find("Score").GetComponent<Text>().text, GameObject.Find("Best").GetComponent<Text>().text));
        GameObject.Find("Retry").GetComponent<Button>().onClick.Invoke();
        Engine.Run(0.45f);
        Assert.NotNull(GameObject.Find("Over"));
        Engine.Run(0.1f);
        Assert.Null(GameObject.Find("Over"));
        Assert.Equal("Test", Active);
    }
}
