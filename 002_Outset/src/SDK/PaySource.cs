/*
 * Payment channels; Umeng receives the value as an int.
 */
namespace SDK
{
    public enum PaySource
    {
        Google,
    }
}
