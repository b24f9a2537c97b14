/*
 * Passes a scheduled push (language, message, title and delay) straight to the native OneSignalSDK
 * class's static PostNotification.
 */
using UnityEngine;

namespace SDK
{
    public class OneSignalAndroidSDK : OneSignalSDK
    {
        private AndroidJavaClass oneSignal = new AndroidJavaClass(SDKConstKey.PACKAGENAME + ".OneSignalSDK");

        public override void PostNotification(string lan, string message, string title, long delay)
        {
            oneSignal.CallStatic("PostNotification", lan, message, title, delay);
        }
    }
}
