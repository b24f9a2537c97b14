namespace OutsetTests;

using System;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.EventSystems;
using Assert = Xunit.Assert;
using static OutsetTests.Game;

// What the battle tests share: a fight started from the stage page's fight button, the fire button, the player's death
// and leaving a won stage.
public static class Battle
{
    // Test setup: energy for one fight, granted through the game's energy service.
    public static void Refuel()
    {
        if (Role.ep < 1) AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "num", "5" }, { "pid", Role.id.ToString() } }, null);
    }

    // The chapter's stage from SurvivalModePage's fight button, with energy for it; returns the first bot once the battle
    // is up and `ready` holds (by default: a bot stands).
    public static Pawn Fight(int chapter, int stage, Func<bool> ready = null)
    {
        Lobby();
        Refuel();
        PM.GoPage("SurvivalModePage", new StageSelect(chapter, StageSelect.Default.cType, stage, StageSelect.Default.lType));
        RunUntil(() => Page == "SurvivalModePage");
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.SinglePVE;
        UnityEngine.Object.FindObjectOfType<SurvivalModePage>().AttackBtnClicked();
        return Fighting(ready);
    }

    // Runs until the battle is up and `ready` holds (by default: a bot stands); returns the first bot. The fight draws
    // (spread, crits) from one seed, whatever drew on the shared Random before it.
    public static Pawn Fighting(Func<bool> ready = null)
    {
        UnityEngine.Random.seed = 1;
        RunUntil(() => PVEUIManager.Instance != null && TaskLevel.Instance != null && (ready ?? (() => FirstBot != null))(), 1200);
        return FirstBot;
    }

    public static Pawn FirstBot { get { return Pawn.AlivedPawns.Find(p => p != null); } }

    // The briefing the first wave shows stops time until the player taps it away (its close button's handler).
    public static void TapBriefingAway()
    {
        if (PVEUIManager.Instance.indicator.TaskShowUIObj.activeSelf) PVEUIManager.Instance.indicator.CloseTaskShow();
    }

    // A pointer event on a HUD control, as a touch sends it (a drag moving dx pixels across).
    public static void Touch<T>(GameObject control, ExecuteEvents.EventFunction<T> handler, float dx = 0) where T : IEventSystemHandler
    {
        ExecuteEvents.Execute(control, new PointerEventData(EventSystem.current) { delta = new Vector2(dx, 0) }, handler);
    }

    // A drag over the HUD's touch layer, dx pixels across, while the player aims; returns how far the view turned.
    public static float Drag(float dx)
    {
        Run(20);
        float yaw = PVECameraController.Instance.Rotation.x;
        Touch(PVEUIManager.Instance.control.touchLayer, ExecuteEvents.dragHandler, dx);
        Run(2);
        return PVECameraController.Instance.Rotation.x - yaw;
    }

    // Once the briefing is tapped away and the fire button shows (the player has walked to his bunker), the button
    // pressed and let go a frame later, every 20 frames, until `done` holds; at most `shots` presses.
    public static void FireUntil(Func<bool> done, int shots)
    {
        TapBriefingAway();
        GameObject fire = PVEUIManager.Instance.control.bottom.btn_Fire.gameObject;
        for (int i = 0; i < shots && !done(); i++)
        {
            RunUntil(() => fire.activeInHierarchy || done());
            if (done()) break;
            Touch(fire, ExecuteEvents.pointerDownHandler);
            Run(1);
            Touch(fire, ExecuteEvents.pointerUpHandler);
            Run(20);
        }
        Assert.True(done());
    }

    // The bot's weapon damage through the player's own hit path until he dies; returns the lose page.
    public static LosePage Die(Pawn bot)
    {
        TapBriefingAway();
        ActionController player = ActorManager.Instance.LocalPlayer;
        for (int i = 0; i < 100 && player.IsAlived; i++)
        {
            player.OnHit(bot, bot.ConfigData.weaponDamage, player.transform.position, -Vector3.forward, BodyType.Chest);
            Run(5);
        }
        Assert.False(player.IsAlived);
        RunUntil(() => UnityEngine.Object.FindObjectOfType<LosePage>() != null, 600);
        Run(30);
        return UnityEngine.Object.FindObjectOfType<LosePage>();
    }

    // The win page, once shown, with no lose page beside it.
    public static WinPage Won()
    {
        RunUntil(() => UnityEngine.Object.FindObjectOfType<WinPage>() != null, 600);
        Assert.Null(UnityEngine.Object.FindObjectOfType<LosePage>());
        return UnityEngine.Object.FindObjectOfType<WinPage>();
    }

    // Leaves a won stage: the win page's OK button, unless its own flow has already gone back, then the lobby.
    public static void LeaveWin(WinPage win)
    {
        Run(10);
        if (PVEUIManager.Instance != null) win.OnClickOK();
        RunUntil(() => PVEUIManager.Instance == null && (Page == "SurvivalModePage" || Page == "WeaponDisplayPage"), 1200);
        Lobby();
    }
}
