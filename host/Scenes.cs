// The host's scene builders: the objects each scene of the game holds that its code finds by name.
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Scenes
{
    public const string First = "Boot";

    public static void Build(string scene)
    {
        switch (scene)
        {
            case First:
                Placeholder.Add<Booter>(new GameObject("Booter"));
                break;
            case "UIScene":
                BuildUIScene();
                break;
            case "Level_1":
            case "Level_2":
            case "Level_3":
            case "Level_4":
            case "scenes_city00_01":
                BuildBattleScene();
                break;
            case "Loading":
            case "LeaveGame":
                Placeholder.Add<LoadingPage>(new GameObject("LoadingPage"));
                break;
        }
    }

    static void BuildUIScene()
    {
        GameObject root = new GameObject("UIRoot");
        Child(root, "mask").AddComponent<Image>();
        GameObject main = Child(root, "MainUIRoot");
        main.AddComponent<Canvas>();
        Child(main, "mask").AddComponent<Image>();
        Child(main, "PopUI");
        Child(main, "TutorialUI");
        GameObject topMenu = Child(main, "TopMenu");
        Child(topMenu, "Up");
        Child(topMenu, "Down");
        Placeholder.Add<UISceneRoot>(main);
    }

    // A battle scene's roots: the level manager, the cutscene player and the scene's sound effects; the stage's LevelConfig prefab carries the rest.
    static void BuildBattleScene()
    {
        Placeholder.Add<PVELevelManager>(new GameObject("PVELevelManager"));
        Placeholder.Add<SceneSoundEffectManager>(new GameObject("SceneSoundEffectManager"));
        Placeholder.Add<GameRoutineAnimation>(new GameObject("GameRoutineAnimation"));
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
