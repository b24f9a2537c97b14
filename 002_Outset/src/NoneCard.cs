/// <summary>
/// Default card: both multipliers are 1, the energy cap is the base EnergyMax, and Subscribe does
/// nothing.
/// </summary>
public class NoneCard : VipCardBase
{
    public NoneCard(VipType type) : base(type)
    {
        goldPromote = 1;
        energyPromote = 1;
        energyMax = FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnergyMax);
        skuID = string.Empty;
    }

    public override void Subscribe()
    {
    }
}
