namespace OutsetTests;

using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;
using static OutsetTests.Game;
using static OutsetTests.Battle;

// Chapter 1's stage 6 (100106) in a boss mode (its level config's TaskLevel.bossMode),
// its one enemy a boss agent (BotBase 5, android/ai/Boss_1) with the boss panel, killed by the player's weapon
// firing at its colliders from the stage page's fight button.
[Collection("game")]
public class BattleBossTests
{
    public BattleBossTests(Game game) { }

    [Fact]
    public void KillingTheBossAgentWinsTheBossStage()
    {
        Pawn boss = Fight(1, 6);
        BossAgent agent = (BossAgent)boss._aiAgent;
        ActionController player = ActorManager.Instance.LocalPlayer;

        // The boss panel on the battle canvas: the boss's name, the mark of its strike type, the break bar.
        BossPanel panel = PVEUIManager.Instance.GetComponentInChildren<BossPanel>();
        Assert.Equal(Localization.Instance.GetText("boss"), panel.transform.Find("Name/Text").GetComponent<Text>().text);
        Assert.True(panel.GetComponent<BotPanel>().propertyIcon.gameObject.activeSelf);
        Transform breakBar = panel.transform.Find("BreakGround");
        Assert.True(breakBar.gameObject.activeSelf);

        // Its strike meter holds no points, so the first hit that lands breaks it: the hit raises the boss's
        // Breaking event.
        FireUntil(() => boss._hitPoint.Value < boss._hitPoint.Max, 1);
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

        FireUntil(() => !boss.IsAlived, 60);
        // The last kill is the marked one: the bullet-cam's conditions hold (the weapon has no bullet-fly art,
        // so it hands on to the win at once).
        Assert.True(FrameWork.Singleton<TaskManager>.Instance.IsNeedClose_Up);
        Assert.Same(boss, player.AIAgent.DieTarget);
        WinPage win = Won();
        Dictionary<string, object> row = DataStore.Instance.Query("select * from player_stage_level where stage_level_id = 100106")[0];
        Assert.Equal(1L, System.Convert.ToInt64(row["status"]));
        Assert.Equal("{\"1061\":1}", row["stars"].ToString());
        LeaveWin(win);
    }
}
