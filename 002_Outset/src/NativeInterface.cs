/// <summary>
/// Declares a public class that has no members, fields or methods.
/// </summary>
public class NativeInterface
{
}
