/// <summary>
/// Internal rotate directions left, right, up, down, middle and none, numbered 0 to 5.
/// </summary>
internal enum RotateType
{
    left = 0,
    right = 1,
    up = 2,
    down = 3,
    middle = 4,
    none = 5,
}
