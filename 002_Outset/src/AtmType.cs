/// <summary>
/// Numbers five AtmType values, First through Fifth, as 1 to 5; there is no zero value.
/// </summary>
public enum AtmType
{
    First = 1,
    Second = 2,
    Third = 3,
    Fourth = 4,
    Fifth = 5,
}
