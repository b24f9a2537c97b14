/*
 * Android side of the Adjust wrapper; it adds nothing to AdjustSDK.
 */
namespace SDK
{
    public class AdjustAndroidSDK : AdjustSDK
    {
    }
}
