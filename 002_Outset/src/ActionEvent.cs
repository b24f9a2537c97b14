/// <summary>
/// Declares one action event, FireBullet, with value 0.
/// </summary>
public enum ActionEvent
{
	FireBullet = 0,
}
