namespace OutsetTests;

using System.Collections.Generic;
using Outset;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using static OutsetTests.Game;
using static OutsetTests.Battle;

// Survive the waves. Stage 100107 sends four soldiers in turn, each wave's all-dead event starting the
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
        Fight(1, 7, () => Bot() != null);
        Task goal = TaskManager.CurrentStageTaskList.Find(t => t.ID == 1071);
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
            if (wave > 1) bot.ConfigData.level = 2;  // the last two bots: a level the score table has no row for
            FireUntil(() => !bot.IsAlived, 60);
            // Each kill takes the battle rank a step up (B at the first score, SSS at the fourth kill).
            Assert.Equal(wave + 2, PVEGameManager.Instance.DataManager.RankLevel);
            last = bot;
        }
        Assert.Equal(4, goal.CompleteCount);
        Assert.True(goal.IsComplete);
        WinPage win = Won();
        List<Dictionary<string, object>> row = DataStore.Instance.Query("select status, stars from player_stage_level where stage_level_id = 100107");
        Assert.Equal(1L, System.Convert.ToInt64(row[0]["status"]));
        Assert.Equal("{\"1071\":1}", row[0]["stars"].ToString());
        LeaveWin(win);
    }
}
