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
        Assert.Equal(new[] { "scene Boot", "scene UIScene", "page EnterPage", "page GameMainPage" }, game.Started);
        Assert.Equal(0, game.StartExceptions);
        Assert.Equal(new[] { "1000", "50" }, game.StartMoney);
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
