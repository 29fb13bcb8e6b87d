// Starts the game's entry in the stand-in host: the opening cartoon, its skip button, the first
// mini-game button and the loading screen, until "寿司迷宫" is the active scene.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        SceneManager.sceneLoaded += (scene, mode) => Debug.Log("-- scene loaded: " + scene.name);
        Scenes.On("SceneLoading", Scenes.BuildLoading);
        Scenes.Load(Scenes.Opening, Scenes.BuildOpening);
        Engine.Run(0.5f);
        Debug.Log("-- host: click skip");
        GameObject.Find("Skip").GetComponent<Button>().onClick.Invoke();
        Engine.Frame();
        Debug.Log("-- host: click the first mini-game");
        GameObject.Find("Game1").GetComponent<Button>().onClick.Invoke();
        for (int i = 0; i < 1000 && SceneManager.GetActiveScene().name != "寿司迷宫"; i++) Engine.Frame();
        Debug.Log("-- active scene: " + SceneManager.GetActiveScene().name);
        return SceneManager.GetActiveScene().name == "寿司迷宫" ? 0 : 1;
    }
}
