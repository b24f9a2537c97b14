// The host: plays Unity's part for the game. It loads the first scene, runs the frame loop, hands scene loads to the
// scene builders, prints each scene loaded and each page shown, and stops on Application.Quit or after --frames N.
using System;
using UnityEngine.StandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = int.MaxValue;
        int at = Array.IndexOf(args, "--frames");
        if (at >= 0 && at + 1 < args.Length)
        {
            frames = int.Parse(args[at + 1]);
        }
        Start(Console.WriteLine);
        for (int i = 0; i < frames && !Loop.QuitRequested; i++)
        {
            Frame();
        }
        return Loop.Exceptions.Count == 0 ? 0 : 1;
    }

    static Action<string> print;
    static string shownPage;

    public static void Start(Action<string> output)
    {
        print = output;
        Loop.SceneBuilder = Scenes.Build;
        Loop.SceneLoaded += scene => print("scene " + scene);
        Loop.LoadScene(Scenes.First);
    }

    public static void Frame()
    {
        Loop.Frame();
        string page = FrameWork.Singleton<PageManager>.Instance.GetCurPageName();
        if (page != null && page != shownPage)
        {
            print("page " + page);
        }
        shownPage = page;
    }
}
