/*
 * Starts from the opening scene, skips the cartoon and starts the first mini-game. The test
 * expects the loading scene after 3.1 s, then 寿司迷宫, with the greeting clip stopped before the
 * click sound plays.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EntryTests : GameTest
{
    [Fact]
    public void OpeningSkipAndFirstMiniGameReachItsScene()
    {
        Scenes.On("SceneLoading", Scenes.BuildLoading);
        Scenes.Load(Scenes.Opening, Scenes.BuildOpening);
        Engine.Run(0.5f);
        GameObject.Find("Skip").GetComponent<Button>().onClick.Invoke();
        Assert.True(GameObject.Find("StartCanvas") && !GameObject.Find("Cartoon"));
        Engine.Frame();
        GameObject.Find("Game1").GetComponent<Button>().onClick.Invoke();
        Engine.Run(3.1f);
        Assert.Equal("SceneLoading", Active);
        Engine.Run(2f);
        Assert.True(Active == "寿司迷宫" && Index("Stop(入口_大家好)") < Index("Play(点击音效2)"));
    }
}
