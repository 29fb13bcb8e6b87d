// The host's part of the game's entry: builds the objects of the opening and "SceneLoading" scenes
// the way their scene files would, when the engine loads them. The tests build their scenes with it.
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public const string Opening = "Start";

    /// <summary>Builds the scene's objects whenever the engine loads the scene of that name.</summary>
    public static void On(string scene, System.Action build)
    {
        SceneManager.sceneLoaded += (s, mode) => { if (s.name == scene) build(); };
    }

    /// <summary>Loads a scene whose objects build makes, once, and runs the frame that loads it.</summary>
    public static void Load(string scene, System.Action build)
    {
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> once = null;
        once = (s, mode) => { if (s.name == scene) { SceneManager.sceneLoaded -= once; build(); } };
        SceneManager.sceneLoaded += once;
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    public static GameObject Make(string name, GameObject parent = null, params System.Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    public static void Set(Object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2) Engine.SetField(target, (string)fields[i], fields[i + 1]);
    }

    public static void BuildOpening()
    {
        var cartoon = Add<UICartoonMgr>("Cartoon");
        Add<UnityArmatureComponent>("CartoonArmature", cartoon.gameObject);
        var skip = Make("Skip", null, typeof(Image), typeof(Button));
        GameObject tg = Make("TgCanvas"), xy = Make("XyCanvas"), start = Make("StartCanvas");
        foreach (var canvas in new[] { tg, xy, start }) canvas.SetActive(false);
        Set(cartoon, "_tgCanvas", tg, "_xyCanvas", xy, "_startCanvas", start, "_btnSkip", skip.GetComponent<Button>(),
            "_colors", new[] { Color.red, Color.green });
        var menu = Add<UIMiniGameMgr>("MiniGame", start);
        for (int i = 1; i <= 3; i++) Engine.SetField(menu, "_btnGame" + i, Add<Button>("Game" + i, menu.gameObject));
    }

    public static void BuildLoading()
    {
        var ctrl = Add<SceneLoadingCtrl>("SceneLoading");
        Engine.SetField(ctrl, "_bone", Add<UnityArmatureComponent>("LoadingArmature", ctrl.gameObject));
    }
}
