public enum LoginType
{
    /// <summary>
    /// None is 0 and so the default value.
    /// </summary>
    None,
    // 自动登陆
    AutoLogin,
    // 手动登陆
    ManualLogin,
}
