/// <summary>
/// State of a WeaponPartUpgrade record; no member is read anywhere.
/// </summary>
public enum UpgradePhase
{
}
