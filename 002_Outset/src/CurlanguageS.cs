/// <summary>
/// Nine language codes numbered 0 to 8, with en as 0.
/// </summary>
public enum CurlanguageS
{
    en = 0,
    ch_s = 1,
    ch_t = 2,
    fr = 3,
    de = 4,
    jp = 5,
    es = 6,
    pt = 7,
    be = 8,
}
