[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace OutsetTests;

using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

// Starts the game once, as the host starts it, on copies of the stores in a fresh folder, and runs it to the lobby.
public sealed class Game
{
    public readonly List<string> Printed = new List<string>();

    // What stood at the lobby right after the start: the lines printed, the exceptions caught, the top menu's gold and diamonds.
    public readonly string[] Started;
    public readonly int StartExceptions;
    public readonly string[] StartMoney;

    public Game()
    {
        string dir = Path.Combine(Path.GetTempPath(), "outset-tests-" + Guid.NewGuid().ToString("N"));
        Device.PersistentDataPath = Path.Combine(dir, "Persistent");
        Device.StreamingAssetsPath = Path.Combine(dir, "StreamingAssets");
        Copy(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), Device.StreamingAssetsPath);
        Program.Start(Printed.Add);
        RunUntil(() => Page == "GameMainPage");
        Started = Printed.ToArray();
        StartExceptions = Loop.Exceptions.Count;
        TopMenu top = FrameWork.Singleton<PageManager>.Instance.topMenu;
        StartMoney = new[] { top.gold.text, top.diamond.text };
    }

    public static PageManager PM { get { return FrameWork.Singleton<PageManager>.Instance; } }
    public static UserRoleSrvData Role { get { return FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData; } }

    // Closes the pop-ups and goes back to the lobby, where each test begins and ends.
    public static void Lobby()
    {
        foreach (PopPageBase pop in PM.popUI.GetComponentsInChildren<PopPageBase>()) pop.Close();
        RunUntil(() => PM.popUI.GetComponentsInChildren<PopPageBase>().Length == 0);
        if (Page != "GameMainPage") PM.BackToPage("GameMainPage");
        RunUntil(() => Page == "GameMainPage");
        Run(2);
    }

    // From the lobby, the stage page as a player opens it: the lobby's fight button, then the hub's stage button; returns
    // once the hub has faded out.
    public static SurvivalModePage StagePageFromTheLobby()
    {
        ((GameMainPage)PM.CurActivePage).AttackBtnClicked();
        RunUntil(() => PM.GetCurPageName() == "WeaponDisplayPage");
        WeaponDisplayPage hub = (WeaponDisplayPage)PM.CurActivePage;
        hub.GoSurvivalModePage();
        RunUntil(() => PM.GetCurPageName() == "SurvivalModePage" && !hub.gameObject.activeSelf);   // the hub faded out
        return (SurvivalModePage)PM.CurActivePage;
    }

    public static string Page
    {
        get { return FrameWork.Singleton<PageManager>.Instance.GetCurPageName(); }
    }

    // Runs frames until the condition holds; fails after maxFrames.
    public static void RunUntil(Func<bool> condition, int maxFrames = 900)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition()) return;
            Program.Frame();
        }
        Assert.True(condition(), "not reached after " + maxFrames + " frames; exceptions: " + string.Join(" | ", Loop.Exceptions));
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Program.Frame();
    }

    static void Copy(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<Game> { }
