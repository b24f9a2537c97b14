/// <summary>
/// Countdown text formats of TimeCountDown: days, hours, minutes and seconds as named.
/// </summary>
public enum TimeDisplayType
{
    h_m_s,
    d,
    d_h_m,
    d_h_m_s,
}
