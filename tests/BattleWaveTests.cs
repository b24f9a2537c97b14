namespace OutsetTests;

using System.Collections.Generic;
using Outset;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using static OutsetTests.Game;

// Issue 8: survive the waves. Stage 100107 sends four soldiers in turn, each wave's all-dead event starting the
// next; its win goal (1071, TaskWaveReached, phase 0) counts those events against the number of waves.
[Collection("game")]
public class BattleWaveTests
{
    public BattleWaveTests(Game game) { }

    static Pawn Bot()
    {
        return Pawn.AlivedPawns.Find(p => p != null && p.IsAlived && p != ActorManager.Instance.LocalPlayer);
    }

    [Fact]
    public void ClearingEveryWaveWinsTheStage()
    {
        Lobby();
        if (Role.ep < 1) AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "num", "5" }, { "pid", Role.id.ToString() } }, null);
        PM.GoPage("SurvivalModePage", new StageSelect(1, StageSelect.Default.cType, 7, StageSelect.Default.lType));
        Game.RunUntil(() => Game.Page == "SurvivalModePage");
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.SinglePVE;
        Object.FindObjectOfType<SurvivalModePage>().AttackBtnClicked();
        Game.RunUntil(() => PVEUIManager.Instance != null && TaskLevel.Instance != null && Bot() != null, 1200);
        Task goal = TaskManager.CurrentStageTaskList.Find(t => t.ID == 1071);
        BattleControl control = PVEUIManager.Instance.control;
        Pawn last = null;
        for (int wave = 0; wave < 4; wave++)
        {
            Game.RunUntil(() => Bot() != null, 600);
            Pawn bot = Bot();
            Assert.NotSame(last, bot);
            Assert.Single(Pawn.AlivedPawns.FindAll(p => p != null && p.IsAlived && p != ActorManager.Instance.LocalPlayer));
            Assert.Equal(wave, goal.CompleteCount);
            Assert.False(goal.IsComplete);
            Assert.False(FrameWork.Singleton<TaskManager>.Instance.GameOverChecked);
            for (int i = 0; i < 60 && bot.IsAlived; i++)
            {
                control.OnFireDown();
                control.OnFireUp();
                Game.Run(20);
            }
            Assert.False(bot.IsAlived);
            last = bot;
        }
        Assert.Equal(4, goal.CompleteCount);
        Assert.True(goal.IsComplete);
        Game.RunUntil(() => Object.FindObjectOfType<WinPage>() != null, 600);
        WinPage win = Object.FindObjectOfType<WinPage>();
        Assert.Null(Object.FindObjectOfType<LosePage>());
        List<Dictionary<string, object>> row = DataStore.Instance.Query("select status, stars from player_stage_level where stage_level_id = 100107");
        Assert.Equal(1L, System.Convert.ToInt64(row[0]["status"]));
        Assert.Equal("{\"1071\":1}", row[0]["stars"].ToString());
        Game.Run(10);
        if (PVEUIManager.Instance != null) win.OnClickOK();
        Game.RunUntil(() => PVEUIManager.Instance == null && (Game.Page == "SurvivalModePage" || Game.Page == "WeaponDisplayPage"), 1200);
        Lobby();
    }
}
