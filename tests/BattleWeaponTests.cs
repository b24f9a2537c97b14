namespace OutsetTests;

using System.Collections.Generic;
using System.Reflection;
using Outset;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using static OutsetTests.Game;
using static OutsetTests.Battle;

// Skills, scope, weapon handling and explosives in a chapter-2 stage started from the fight button.
[Collection("game")]
public class BattleWeaponTests
{
    public BattleWeaponTests(Game game) { }

    // Chapter 2's stage n from SurvivalModePage's fight button, with energy for it, up to the player standing at his bunker.
    static void EnterStage(int n)
    {
        Fight(2, n);
        // The stage briefing is shown at the first wave; the player taps it away.
        Game.RunUntil(() => PVEUIManager.Instance.indicator.isShowedTargetTask);
        PVEUIManager.Instance.indicator.CloseTaskShow();
        Game.RunUntil(() => Player.StateMech.CurrentState == AI_STATE.Std && Player.IsStanded(), 600);
    }

    static AIPlayer Player { get { return (AIPlayer)ActorManager.Instance.LocalPlayer._aiAgent; } }

    static void Equip(int item, int slot, int count)
    {
        FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(item, Role.id, slot, count, () => { }, null);
    }

    // Test setup: the player holds `firstCount` of the first item and `secondCount` of the second, equipped in item slots 1 and 2.
    static void Stock(int first, int firstCount, int second, int secondCount)
    {
        foreach (int[] item in new[] { new[] { first, firstCount }, new[] { second, secondCount } })
            DBManager.Instance.executeUpdate("replace into player_consumable (player_id,prop_id,count) values (?,?,?)", Role.id, item[0], item[1]);
        FrameWork.Singleton<StorageManager>.Instance.InitConsumableData();
        Equip(first, 1, firstCount);
        Equip(second, 2, secondCount);
    }

    static int Owned(int item)
    {
        return System.Convert.ToInt32(DataStore.Instance.Query("select count from player_consumable where player_id = ? and prop_id = ?", Role.id, item)[0]["count"]);
    }

    static T Goal<T>() where T : Task
    {
        return (T)TaskManager.CurrentStageTaskList.Find(t => t is T);
    }

    // Shoots the stage's waves down and leaves the won stage.
    static void LeaveStage()
    {
        FireUntil(() => FrameWork.Singleton<TaskManager>.Instance.GameOverChecked, 200);
        LeaveWin(Won());
    }

    // The grenade and medkit equipped in the two item slots show as the battle's item buttons; each tap
    // spends one, the stage's "use a grenade" goal wins it, "use a medkit" counts, and the store pays for what was used.
    [Fact]
    public void SkillItemButtonsSpendItemsAndFeedTheirGoals()
    {
        Stock(5101, 3, 3101, 2);
        EnterStage(1);
        SkillUIItem grenade = PVEUIManager.Instance.control.skillItems[0], medkit = PVEUIManager.Instance.control.skillItems[1];
        Assert.Equal(new[] { "3", "2" }, new[] { grenade.countText.text, medkit.countText.text });

        medkit.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Game.Run(2);
        Assert.Equal("1", medkit.countText.text);
        Assert.True(Goal<TaskUseMedkit>().IsComplete);
        Assert.False(Goal<TaskUseGrenade>().IsComplete);
        medkit.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();  // still cooling down
        Assert.Equal("1", medkit.countText.text);

        grenade.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Equal("2", grenade.countText.text);
        LeaveWin(Won());
        Assert.Equal(2, Owned(5101));
        Assert.Equal(1, Owned(3101));
        Equip(5101, 1, 0);
        Equip(3101, 2, 0);
    }

    // An RPG (the bazooka item, 3021) and a focus item in the two slots: the focus counts the stage's focus
    // goal and not the RPG goal, the RPG then counts its own; both are star goals, so the fight goes on (it is then
    // aborted from the pause page, unscored).
    [Fact]
    public void RpgAndFocusItemsFeedTheirGoals()
    {
        Stock(3021, 2, 3103, 2);
        EnterStage(2);
        SkillUIItem rpg = PVEUIManager.Instance.control.skillItems[0], focus = PVEUIManager.Instance.control.skillItems[1];
        focus.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(Goal<TaskUseFocus>().IsComplete);
        Assert.False(Goal<TaskUseRPG>().IsComplete);
        rpg.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(Goal<TaskUseRPG>().IsComplete);
        Assert.Equal(new[] { "1", "1" }, new[] { rpg.countText.text, focus.countText.text });
        Assert.False(FrameWork.Singleton<TaskManager>.Instance.GameOverChecked);
        GameRoot.Instance.SendMessage("OnApplicationPause", true);
        PVEUIManager.Instance.pausePage.OnClickAbort();
        Game.RunUntil(() => Game.Page == "WeaponDisplayPage", 1200);
        Lobby();
        Equip(3021, 1, 0);
        Equip(3103, 2, 0);
    }

    // An ammo box keeps the magazine full for its span (shots spend nothing), then the magazine is as it was
    // (less what was fired since).
    [Fact]
    public void AnAmmoBoxGivesEndlessAmmoForItsSpan()
    {
        Stock(3102, 2, 5101, 2);
        EnterStage(1);
        BattleControl control = PVEUIManager.Instance.control;
        HWeapon gun = Player._weaponManager.MasterWeapon;
        control.skillItems[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Equal("999/999", control.ammoText.text);
        control.OnFireDown();
        Game.Run(30);
        Assert.True(gun.IsFiring);
        Assert.Equal(999, gun.CurrAmmo);
        control.OnFireUp();
        Game.RunUntil(() => !gun._NotReduceAmmo, 120);
        Assert.Equal(5, gun.CurrAmmoTotal);
        Assert.InRange(gun.CurrAmmo, 0, 5);
        control.skillItems[1].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();  // the grenade wins the stage
        LeaveWin(Won());
        Assert.Equal(1, Owned(3102));
        Equip(3102, 1, 0);
        Equip(5101, 2, 0);
    }

    // A sniper's shot: wait for the bolt and the recoil to settle and for a target, hold the breath a moment, release.
    static void Shoot()
    {
        BattleControl control = PVEUIManager.Instance.control;
        Game.RunUntil(() => control.bottom.btn_Fire.gameObject.activeSelf && PVECameraController.Instance.WeaponPunchAngle.magnitude < 0.5f
            && Pawn.AlivedPawns.Exists(p => p != null && p.IsAlived), 600);
        control.OnFireDown();
        Game.Run(3);
        control.OnFireUp();
    }

    // With a sniper rifle (bought and equipped), the battle starts cleanly; standing opens the scope and taking
    // cover closes it; the scope sways; a press from cover holds the breath (slow time) and the release only stands up;
    // each shot cycles the bolt; three headshots fill bullet time, whose button slows time for its span; the rifle-only
    // goal counts.
    [Fact]
    public void SnipingThroughTheScopeWithHeldBreathAndBulletTime()
    {
        StorageManager storage = FrameWork.Singleton<StorageManager>.Instance;
        PromotionService.Instance.PromotionPurchase(new Dictionary<string, string> { { "playerId", Role.id.ToString() }, { "weapon", "102022" } }, null);
        storage.ReqEquipWeaponChange(0, WeaponPosType.Primary, 102022, () => { }, null);
        try
        {
            int caught = UnityEngine.StandIn.Loop.Exceptions.Count;
            EnterStage(2);
            Assert.Equal(caught, UnityEngine.StandIn.Loop.Exceptions.Count);
            BattleControl control = PVEUIManager.Instance.control;
            PVECameraController view = PVECameraController.Instance;
            HWeapon rifle = Player._weaponManager.MasterWeapon;
            Assert.IsType<Weapon_Snipe>(rifle);
            Game.Run(20);
            Assert.Equal(view.StandFOV, view.Core.fieldOfView);
            Vector3 aim = view.transform.eulerAngles;
            Game.Run(30);
            Assert.NotEqual(aim, view.transform.eulerAngles);
            Player.Crouch();
            Game.Run(20);
            Assert.Equal(view.DefaultFOV, view.Core.fieldOfView);

            control.OnFireDown();
            Game.Run(2);
            Assert.True(HeartCD.Instance.Isbx);
            Assert.Equal(0.1f, Time.timeScale);
            Assert.Equal(1, LevelScoreManager.HoldBreath);
            control.OnFireUp();
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(AI_STATE.Std, Player.StateMech.CurrentState);
            Assert.Equal(5, rifle.CurrAmmo);
            Game.Run(20);
            Assert.Equal(view.StandFOV, view.Core.fieldOfView);

            for (int kills = 1; kills <= 3; kills++)
            {
                Shoot();
                Game.RunUntil(() => !control.bottom.btn_Fire.gameObject.activeSelf);  // the bolt is worked
                Assert.Equal(5 - kills, rifle.CurrAmmo);
                Assert.Equal(kills, LevelScoreManager.HeadShootCount);
            }
            Game.RunUntil(() => control.btn_Bt.gameObject.activeSelf);
            control.btn_Bt.onClick.Invoke();
            Assert.True(BtManager.Instance.isInBt);
            Assert.Equal(0.1f, Time.timeScale);
            Game.RunUntil(() => !BtManager.Instance.isInBt, 200);
            Assert.Equal(1f, Time.timeScale);

            Shoot();
            Game.RunUntil(() => FrameWork.Singleton<TaskManager>.Instance.GameOverChecked);
            Assert.True(Goal<TaskOnlyUseWeapon>().IsComplete);
            LeaveWin(Won());
        }
        finally
        {
            storage.ReqEquipWeaponChange(0, WeaponPosType.Primary, 101031, () => { }, null);
        }
    }

    // With the shotgun: a shot spends a round and counts the shotgun as used, so the rifle-only goal stays open;
    // the reload button hides the fire and reload buttons while the magazine fills from the reserve; a shot from cover
    // stands up and fires at once; the player steps to the bunker on his right and back (the side-step gesture has no
    // handler in the tree, so its methods are called as it would call them).
    [Fact]
    public void ReloadTakeCoverAndChangeBunkers()
    {
        EnterStage(2);
        BattleControl control = PVEUIManager.Instance.control;
        HWeapon gun = Player._weaponManager.MasterWeapon;
        Assert.Equal(WeaponType.Shotgun, (WeaponType)gun.WeaponInfo.type);
        control.OnFireDown();
        Game.Run(1);
        control.OnFireUp();
        Game.Run(10);
        Assert.Equal("4/5", control.ammoText.text);
        Assert.False(Goal<TaskOnlyUseWeapon>().IsComplete);

        control.bottom.btn_Reload.onClick.Invoke();
        Assert.True(gun.IsReloading);
        Assert.False(control.bottom.btn_Fire.gameObject.activeSelf || control.bottom.btn_Reload.gameObject.activeSelf);
        Game.RunUntil(() => !gun.IsReloading, 600);
        Assert.Equal("5/4", control.ammoText.text);
        Assert.True(control.bottom.btn_Fire.gameObject.activeSelf && control.bottom.btn_Reload.gameObject.activeSelf);

        Player.Crouch();
        Assert.False(Player.IsStanded());
        control.OnFireDown();
        Game.Run(1);
        control.OnFireUp();
        Game.Run(10);
        Assert.Equal(AI_STATE.Std, Player.StateMech.CurrentState);
        Assert.Equal("4/4", control.ammoText.text);

        Bunker start = Player.CurrentBunker;
        Player.GoRightBunker();
        Assert.Equal(AI_STATE.Moveing, Player.StateMech.CurrentState);
        Game.RunUntil(() => Player.StateMech.CurrentState == AI_STATE.Std, 600);
        Assert.Equal(start._rightBunker, Player.CurrentBunker);
        Assert.Equal(start._rightBunker.transform.position, Player.transform.position);
        Player.GoLeftBunker();
        Game.RunUntil(() => Player.StateMech.CurrentState == AI_STATE.Std, 600);
        Assert.Equal(start, Player.CurrentBunker);
        LeaveStage();
    }

    // A bomb carrier stands in front of a truck that drove in. A shot blows the carrier up (the bomb goal, a
    // star) and he is gone; then the truck is shot to a wreck: the vehicle goal wins the stage.
    [Fact]
    public void BlowingUpTheBombCarrierAndTheTruckWinsTheStage()
    {
        EnterStage(3);
        Pawn truck = Pawn.AlivedPawns.Find(p => p is VehicleController), bomb = Pawn.AlivedPawns.Find(p => p is BombActionController);
        FireUntil(() => bomb == null, 200);  // blown up and gone
        Assert.True(Goal<TaskBombboom>().IsComplete);
        Assert.True(truck.IsAlived);
        Assert.False(Goal<TaskDestroyVehicle>().IsComplete);
        FireUntil(() => !truck.IsAlived, 200);
        Assert.True(Goal<TaskDestroyVehicle>().IsComplete);
        LeaveWin(Won());
    }

    // The bomber reaches his spot (the spot's trigger calls him as he walks in; bots do not walk here), his
    // countdown runs out and the barrel he carries blows: the barrel goal is a fail row, the stage is lost.
    [Fact]
    public void TheBomberBlowingHisBarrelLosesTheStage()
    {
        EnterStage(3);
        Pawn bomber = Pawn.AlivedPawns.Find(p => p._aiAgent is BotAgent_FixBomb);
        WayPoint spot = GameObject.Find("BombSpot").GetComponent<WayPoint>();
        bomber._aiAgent.OnWayPointTrigger(spot.triggerType, spot, spot.seconds);
        Assert.Equal(spot.transform.position, bomber.transform.position);
        Game.Run(30);
        Assert.False(FrameWork.Singleton<TaskManager>.Instance.GameOverChecked);
        Game.RunUntil(() => Object.FindObjectOfType<LosePage>() != null, 600);
        Assert.IsType<TaskBarrelExplosion>(FrameWork.Singleton<TaskManager>.Instance.CurFailtask);
        Game.Run(30);
        typeof(LosePage).GetMethod("OnContinue", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Object.FindObjectOfType<LosePage>(), null);
        Game.RunUntil(() => Game.Page == "WeaponDisplayPage", 1200);
        Lobby();
    }
}
