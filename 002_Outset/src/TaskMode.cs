/// <summary>
/// The two task lists of the mission page.
/// </summary>
public enum TaskMode
{
    Daily,
    Main,
}
