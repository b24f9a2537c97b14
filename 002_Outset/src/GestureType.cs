/// <summary>
/// Gesture kinds Sender, Roger and Threaten, numbered 0 to 2.
/// </summary>
public enum GestureType
{
    Sender = 0,
    Roger = 1,
    Threaten = 2,
}
