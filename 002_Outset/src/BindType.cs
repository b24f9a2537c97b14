/// <summary>
/// Bind targets are None at 0, then FaceBook, GameCenter and GooglePlay at 1 to 3, the same values
/// as those names in AccountType.
/// </summary>
public enum BindType
{
    None = 0,
    FaceBook = 1,
    GameCenter = 2,
    GooglePlay = 3,
}
