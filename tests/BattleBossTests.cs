namespace OutsetTests;

using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;
using static OutsetTests.Game;

// Issue 8, battle job 4: chapter 1's stage 6 (100106) in a boss mode (its level config's TaskLevel.bossMode),
// its one enemy a boss agent (BotBase 5, android/ai/Boss_1) with the boss panel, killed by the player's weapon
// firing at its colliders from the stage page's fight button.
[Collection("game")]
public class BattleBossTests
{
    public BattleBossTests(Game game) { }

    static void Fire(BattleControl control)
    {
        control.OnFireDown();
        control.OnFireUp();
        Game.Run(20);
    }

    [Fact]
    public void KillingTheBossAgentWinsTheBossStage()
    {
        Lobby();
        if (Role.ep < 1) AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "num", "5" }, { "pid", Role.id.ToString() } }, null);
        PM.GoPage("SurvivalModePage", new StageSelect(1, StageSelect.Default.cType, 6, StageSelect.Default.lType));
        Game.RunUntil(() => Game.Page == "SurvivalModePage");
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.SinglePVE;
        Object.FindObjectOfType<SurvivalModePage>().AttackBtnClicked();
        Game.RunUntil(() => PVEUIManager.Instance != null && TaskLevel.Instance != null && Pawn.AlivedPawns.Exists(p => p != null), 1200);
        Pawn boss = Pawn.AlivedPawns.Find(p => p != null);
        BossAgent agent = (BossAgent)boss._aiAgent;
        ActionController player = ActorManager.Instance.LocalPlayer;
        BattleControl control = PVEUIManager.Instance.control;

        // The boss panel on the battle canvas: the boss's name, the mark of its strike type, the break bar.
        BossPanel panel = PVEUIManager.Instance.GetComponentInChildren<BossPanel>();
        Assert.Equal(Localization.Instance.GetText("boss"), panel.transform.Find("Name/Text").GetComponent<Text>().text);
        Assert.True(panel.GetComponent<BotPanel>().propertyIcon.gameObject.activeSelf);
        Transform breakBar = panel.transform.Find("BreakGround");
        Assert.True(breakBar.gameObject.activeSelf);

        // Its strike meter holds no points, so the first hit that lands breaks it: the hit raises the boss's
        // Breaking event.
        Fire(control);
        Assert.True(boss._hitPoint.Value < boss._hitPoint.Max);
        Assert.True(agent.CheckBossEventIsTrigger(HAIEventFlag_Boss.Breaking));
        // Its tree (CheckBreaking) would take the event, enter the breaking state and end it with ExitBreaking,
        // which recovers the meter and redraws the break bar full; trees do not run here, so those calls are made.
        agent.BossEvent = HAIEventFlag_Boss.None;
        agent.StateMech.SetNextState(AI_STATE.EnterBreaking);
        agent.ExitBreaking();
        Assert.Equal(AI_STATE.ExitBreaking, agent.StateMech.CurrentState);
        for (int i = 0; i < 10; i++)
            Assert.False(breakBar.Find("Break" + i).GetComponent<ProgressBar>()._progressAnimation.gameObject.activeSelf);

        // Boss mode: the boss's hits take the player down to 1 hit point and no further.
        for (int i = 0; i < 100 && player._hitPoint.Value > 1; i++)
        {
            player.OnHit(boss, 1000, player.transform.position, -Vector3.forward, BodyType.Chest);
            Game.Run(5);
        }
        Assert.Equal(1f, player._hitPoint.Value);
        Assert.True(player.IsAlived);

        for (int i = 0; i < 60 && boss.IsAlived; i++)
            Fire(control);
        Assert.False(boss.IsAlived);
        // The last kill is the marked one: the bullet-cam's conditions hold (the weapon has no bullet-fly art,
        // so it hands on to the win at once).
        Assert.True(FrameWork.Singleton<TaskManager>.Instance.IsNeedClose_Up);
        Assert.Same(boss, player.AIAgent.DieTarget);
        Game.RunUntil(() => Object.FindObjectOfType<WinPage>() != null, 600);
        WinPage win = Object.FindObjectOfType<WinPage>();
        Assert.Null(Object.FindObjectOfType<LosePage>());
        Dictionary<string, object> row = DataStore.Instance.Query("select * from player_stage_level where stage_level_id = 100106")[0];
        Assert.Equal(1L, System.Convert.ToInt64(row["status"]));
        Assert.Equal("{\"1061\":1}", row["stars"].ToString());

        // As BattleTests: the win page's OK button leaves unless its own flow has already gone back.
        Game.Run(10);
        if (PVEUIManager.Instance != null) win.OnClickOK();
        Game.RunUntil(() => PVEUIManager.Instance == null && (Game.Page == "SurvivalModePage" || Game.Page == "WeaponDisplayPage"), 1200);
        Lobby();
    }
}
