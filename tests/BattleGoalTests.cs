namespace OutsetTests;

using System.Collections.Generic;
using System.Reflection;
using Outset;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using static OutsetTests.Game;
using static OutsetTests.Battle;

// Stage goals (LevelResult rows of chapter 1 stages 100102-100105) decided in a real battle
// started from the stage page's fight button, the player's weapon firing at the bots' hit colliders.
[Collection("game")]
public class BattleGoalTests
{
    public BattleGoalTests(Game game) { }

    // Chapter 1's stage `no` from SurvivalModePage's fight button (energy topped up through the game's
    // energy service first); returns once the first wave stands and the briefing is tapped away.
    static void EnterStage(int no, int bots)
    {
        Fight(1, no, () => Pawn.AlivedPawns.FindAll(p => p != null).Count == bots);
        TapBriefingAway();
    }

    static Pawn Bot(int tag)
    {
        return Pawn.AlivedPawns.Find(p => p != null && p.ConfigData.tag == tag && p != ActorManager.Instance.LocalPlayer);
    }

    static string Stars(int stage)
    {
        List<Dictionary<string, object>> rows = DataStore.Instance.Query("select stars from player_stage_level where stage_level_id = " + stage);
        return rows.Count == 0 ? "" : rows[0]["stars"].ToString();
    }

    // The lose page names the goal that failed; its continue button leaves.
    static void Lost(int goal)
    {
        Game.RunUntil(() => Object.FindObjectOfType<LosePage>() != null, 900);
        LosePage lose = Object.FindObjectOfType<LosePage>();
        Assert.Null(Object.FindObjectOfType<WinPage>());
        Game.Run(5);
        Assert.Equal(goal, FrameWork.Singleton<TaskManager>.Instance.CurFailtask.ID);
        Assert.Equal(Localization.Instance.GetText("task" + goal % 10), lose.WhyLose.Text);
        typeof(LosePage).GetMethod("OnContinue", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lose, null);
        Game.RunUntil(() => Game.Page == "WeaponDisplayPage", 1200);
        Lobby();
    }

    // The boss (tag 5) in the line of fire dies; the goal counts only it, the soldier aside lives on.
    [Fact]
    public void KillingTheMarkedBossWinsTheStage()
    {
        EnterStage(2, 2);
        Pawn boss = Bot(5), soldier = Bot(0);
        Assert.Equal(10, boss.ConfigData.iUnitype);
        FireUntil(() => !boss.IsAlived, 60);
        WinPage win = Won();
        Assert.True(soldier.IsAlived);
        // Stars: the kill goal (21) and the 120-second time limit (22).
        Assert.Equal("{\"21\":1,\"22\":1}", Stars(100102));
        LeaveWin(win);
    }

    // The boss (tag 5) reaches its escape point; its retreat tree would end in BotAgent.OnRetreatSuccess
    // (trees do not run here), which is called for it. The escape goal (42) is a fail row.
    [Fact]
    public void TheTargetEscapingLosesTheStage()
    {
        EnterStage(4, 2);
        Pawn boss = Bot(5);
        ((BotAgent)boss._aiAgent).OnRetreatSuccess();
        Assert.False(boss.gameObject.activeSelf);
        Lost(42);
    }

    // The boss (tag 5) stands aside; the player drags the view from the hostage in front onto him and shoots
    // him down, sparing the hostage: the stage is won.
    [Fact]
    public void AimingPastTheHostageAtTheBossWinsTheStage()
    {
        EnterStage(4, 2);
        Pawn hostage = Bot(6), boss = Bot(5);
        HWeapon gun = ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon;
        Game.RunUntil(() => PVEUIManager.Instance.control.bottom.btn_Fire.gameObject.activeInHierarchy);
        Assert.Same(hostage, gun.GetCurAimed());
        float degreesPerPixel = Drag(1);   // as the sensitivity set in the settings gives it
        for (int i = 0; i < 60 && gun.GetCurAimed() != boss; i++) Drag(1 / degreesPerPixel);
        FireUntil(() => !boss.IsAlived, 20);
        Assert.True(hostage.IsAlived);
        LeaveWin(Won());
    }

    // The hostage (tag 6, friendly) stands in the line of fire; shooting it down fails the protect goal (43).
    [Fact]
    public void ShootingTheHostageLosesTheStage()
    {
        EnterStage(4, 2);
        Pawn hostage = Bot(6), boss = Bot(5);
        Assert.Equal(GROUP_ID.FriendlyForces, hostage._aiAgent._groupId);
        FireUntil(() => !hostage.IsAlived, 60);
        Assert.True(boss.IsAlived);
        Lost(43);
    }

    // One soldier a wave, each nearer: the first shows its head in the line of fire, the second its
    // legs, the third its chest, the fourth (head 20x weak) its head again, so the hit is an execution.
    [Fact]
    public void PrecisionKillsEarnTheirGoals()
    {
        EnterStage(5, 1);
        FireUntil(() => FrameWork.Singleton<TaskManager>.Instance.GameOverChecked, 60);
        WinPage win = Won();
        Assert.Equal(2, LevelScoreManager.HeadShootCount);
        Assert.Equal(1, LevelScoreManager.LimbaKillCount);
        Assert.Equal(1, LevelScoreManager.ChestkillCount);
        // Stars: kill all (51), 2 headshots (52), a limb shot (53), an execution (54), a combo of 2 (55), rank B (56).
        Assert.Equal("{\"51\":1,\"52\":1,\"53\":1,\"54\":1,\"55\":1,\"56\":1}", Stars(100105));
        LeaveWin(win);
    }

    // Phase 1 ends with its soldier down (31); the move button starts phase 2.
    static void PhaseTwo()
    {
        EnterStage(3, 1);
        Pawn first = Bot(0);
        FireUntil(() => !first.IsAlived, 60);
        BattleControl control = PVEUIManager.Instance.control;
        Game.RunUntil(() => control.btn_Move.gameObject.activeSelf);
        control.btn_Move.onClick.Invoke();
        Game.RunUntil(() => FrameWork.Singleton<TaskManager>.Instance.CurTaskPhase == 2 && Bot(0) != null, 600);
    }

    // Phase 2's soldier, shot down in time (he stands apart from phase 1's dead one), wins the stage.
    [Fact]
    public void ShootingPhaseTwosSoldierWinsTheStage()
    {
        PhaseTwo();
        Pawn second = Bot(0);
        FireUntil(() => !second.IsAlived, 20);
        LeaveWin(Won());
    }

    // Phase 2's 10-second countdown (32, a fail row) runs out on the battle timer while its soldier stands.
    [Fact]
    public void TheCountdownRunningOutInPhaseTwoLosesTheStage()
    {
        PhaseTwo();
        Game.RunUntil(() => PVEUIManager.Instance.indicator.timmer.text == "00:09");
        Lost(32);
    }
}
