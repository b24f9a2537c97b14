/// <summary>
/// Names of pages and pop-ups opened through PageManager.
/// </summary>
public static class PageInfos
{
    public const string PopTiliPage = "PopTiliPage";
    public const string PowerNotEnoughPopPage = "PowerNotEnoughPopPage";
    public const string EnterBlackList = "EnterBlackList";
}
