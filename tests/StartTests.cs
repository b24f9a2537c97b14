namespace OutsetTests;

using UnityEngine.StandIn;
using Xunit;
using Assert = Xunit.Assert;

[Collection("game")]
public class StartTests
{
    readonly Game game;

    public StartTests(Game game) { this.game = game; }

    // Booter -> UIScene -> GameRoot's init chain -> EnterPage -> the seeded player's lobby, with the stores' money on the top menu.
    [Fact]
    public void SeededPlayerReachesTheLobbyWithItsMoneyShown()
    {
        Assert.Equal(new[] { "scene Boot", "scene UIScene", "page EnterPage", "page GameMainPage" }, game.Printed);
        Assert.Empty(Loop.Exceptions);
        TopMenu top = FrameWork.Singleton<PageManager>.Instance.topMenu;
        Assert.Equal("1000", top.gold.text);
        Assert.Equal("50", top.diamond.text);
    }

    // GoScene passes through the LeaveGame scene, whose LoadingPage loads UIScene; EnterUIScene then shows the page asked for.
    [Fact]
    public void SceneChangeReachesItsTargetAndComesBackToThePageAsked()
    {
        int printed = game.Printed.Count;
        FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene", "GameMainPage");
        Game.RunUntil(() => game.Printed.Count > printed + 1 && Game.Page == "GameMainPage");
        Assert.Equal(new[] { "scene LeaveGame", "scene UIScene" }, game.Printed.GetRange(printed, 2));
        Assert.False(PageManager._inLoadingS);
    }
}
