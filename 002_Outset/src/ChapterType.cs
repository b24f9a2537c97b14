/// <summary>
/// Chapter types None, Normal, Difficult and NightMare, numbered 0 to 3.
/// </summary>
public enum ChapterType
{
    None = 0,
    Normal = 1,
    Difficult = 2,
    NightMare = 3,
}
