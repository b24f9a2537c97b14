/*
 * Pairs an online reward with its state; the constructor only stores both values.
 */
using Outset;

public class OnlineRewardData
{
    public Outset.OnlineReward OnlineR;
    public OnlineState OnlineState;

    public OnlineRewardData(Outset.OnlineReward _OnlineR , OnlineState _OnlineState)
    {
        OnlineR = _OnlineR;
        this.OnlineState = _OnlineState;
    }
}
