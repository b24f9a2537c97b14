namespace OutsetTests;

using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

public class AdBridgeTests
{
    // The native ad side answers through UnitySendMessage("AdVedioCallBack", "handleResult", ...).
    [Fact]
    public void RewardedVideoPaysOnceOnlyWhenWatched()
    {
        int rewards = 0;
        Adunion4Unity bridge = Adunion4Unity.Instance;
        AdVedioCallBack.Instance.SetCallback(() => rewards++);
        GameObject native = GameObject.Find("AdVedioCallBack");

        native.SendMessage("handleResult", "0,20");
        Assert.Equal(0, rewards);
        native.SendMessage("handleResult", "1,20");
        native.SendMessage("handleResult", "1,20");
        Assert.Equal(1, rewards);
    }
}
