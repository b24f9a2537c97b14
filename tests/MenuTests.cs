namespace OutsetTests;

using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Assert = Xunit.Assert;

// Issue 7: each menu page and pop-up opened through PageManager and driven through the handler its button calls.
[Collection("game")]
public class MenuTests
{
    public MenuTests(Game game) { Lobby(); }

    static PageManager PM { get { return FrameWork.Singleton<PageManager>.Instance; } }
    static UserRoleSrvData Role { get { return FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData; } }

    static void Lobby()
    {
        foreach (PopPageBase pop in PM.popUI.GetComponentsInChildren<PopPageBase>()) pop.Close();
        Game.RunUntil(() => PM.popUI.GetComponentsInChildren<PopPageBase>().Length == 0);
        if (Game.Page != "GameMainPage") PM.BackToPage("GameMainPage");
        Game.RunUntil(() => Game.Page == "GameMainPage");
        Game.Run(2);
    }

    static T Page<T>() where T : PageBase { return (T)PM.CurActivePage; }

    static T Pop<T>(string name, params object[] options) where T : PopPageBase
    {
        T page = (T)PM.PopPage(name, options);
        Game.Run(2);
        return page;
    }

    // The newest pop-up of that kind under PopUI.
    static T Top<T>() where T : PopPageBase
    {
        T[] shown = PM.popUI.GetComponentsInChildren<T>();
        Assert.NotEmpty(shown);
        return shown[shown.Length - 1];
    }

    static void Go(string page)
    {
        Game.RunUntil(() => Game.Page == page);
        Game.Run(2);
    }

    static void Call(object target, string method, params object[] args)
    {
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
    }

    [Fact]
    public void LobbyButtonsOpenMissionsStoreAndPreBattleHub()
    {
        GameMainPage main = Page<GameMainPage>();
        main.PageBtnClicked(3);
        Go("MissionPage");
        Lobby();
        Page<GameMainPage>().ShopCoinPage();
        Go("StorePageLS");
        Lobby();
        Page<GameMainPage>().AttackBtnClicked();
        Go("WeaponDisplayPage");
    }

    [Fact]
    public void AchievementsListShowsTheOpenAchievements()
    {
        long open = System.Convert.ToInt64(DataStore.Instance.Query("select count(*) n from player_achivement where status=1 or status=2")[0]["n"]);
        Page<GameMainPage>().TempAchieveBtnClick();
        Game.Run(2);
        UITableView table = PM.popUI.GetComponentInChildren<UITableView>();
        Assert.InRange(table.CellTotalOfTable(), 1, open);
        AchievementsItem[] rows = table.GetComponentsInChildren<AchievementsItem>();
        Assert.NotEmpty(rows);
        Assert.All(rows, r => Assert.True(r.done.activeSelf));
    }

    [Fact]
    public void TopMenuOpensSettingsStoreAndPiggyBankAndShowsMoney()
    {
        TopMenu top = PM.topMenu;
        top.config.onClick.Invoke();
        Game.Run(2);
        Top<SettingPage>().OnClickClose();
        Game.Run(2);
        top.goldPig.onClick.Invoke();
        Game.Run(2);
        Top<AtmPage>();
        Lobby();
        top.diamondAdd.onClick.Invoke();
        Go("StorePageLS");
        top.back.onClick.Invoke();
        Go("GameMainPage");
    }

    [Fact]
    public void SettingsSwitchSoundAndMusicAndSetSensitivity()
    {
        PM.topMenu.config.onClick.Invoke();
        Game.Run(2);
        SettingPage set = Top<SettingPage>();
        LocalDataManager local = FrameWork.Singleton<LocalDataManager>.Instance;
        int sound = local.GetSettingSoundState(), music = local.GetSettingMusicState();
        set.ChangeYinXiao();
        set.OnClickMusic();
        Assert.Equal(1 - sound, local.GetSettingSoundState());
        Assert.Equal(1 - music, local.GetSettingMusicState());
        Assert.Equal(music == 0, set._opMusic.on.activeSelf);
        set.OnClickMusic();
        set.ChangeYinXiao();
        Assert.Equal(music, local.GetSettingMusicState());
        float before = set._sensitivit.value;
        set.AddValue();
        Assert.True(set._sensitivit.value > before);
        Assert.Equal(set._sensitivit.value, PlayerPrefs.GetFloat("_sensitivit.value"));
        Assert.Equal(set._sensitivit.value, GlobalMiscData.Instance.Sensitivity);
        set.DeleValue();
        set.OnClickClose();
        Game.Run(2);
        Assert.Null(PM.GetTopStackPopPage());
    }

    [Fact]
    public void SettingsMovieRestoreAndCloudSave()
    {
        PM.topMenu.config.onClick.Invoke();
        Game.Run(2);
        SettingPage set = Top<SettingPage>();
        set.OnClickMovie();
        Assert.Equal("gameStart.mp4", Handheld.PlayedMovies[Handheld.PlayedMovies.Count - 1]);
        int calls = AndroidJavaObject.Calls.Count;
        set.Restore();
        Assert.Contains(AndroidJavaObject.Calls.GetRange(calls, AndroidJavaObject.Calls.Count - calls), c => c.Contains(".Restore("));
        FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
        Call(set, "SaveData");
        Game.Run(2);
        SimplePopPage ask = Top<SimplePopPage>();
        ask.lBtn.onClick.Invoke();
        Game.Run(2);
        Assert.IsType<SettingPage>(PM.GetTopStackPopPage());
    }

    [Fact]
    public void QuitOnBackAtTheRootPage()
    {
        Assert.True(PM.IsRootPage());
        Call(GameRoot.Instance, "OnClickBack");
        Game.Run(2);
        SimplePopPage ask = Top<SimplePopPage>();
        Assert.Equal("Quit the game?", ask.content.Text);
        Assert.False(Loop.QuitRequested);
        ask.rBtn.onClick.Invoke();
        Assert.True(Loop.QuitRequested);
    }
}
