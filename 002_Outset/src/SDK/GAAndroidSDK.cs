/*
 * GameAnalytics on Android: design and business events are logged and passed unchanged to the
 * native GASDK class's static methods. HoldBreathCount from the base class is not used here.
 */
using UnityEngine;

namespace SDK
{
    public class GAAndroidSDK : GASDK
    {
        private AndroidJavaClass gameAnalytics = new AndroidJavaClass(SDKConstKey.PACKAGENAME + ".GASDK");

        public override void AddDesignEvents(string eventName, float eventValue)
        {
            Debug.Log("===============" + eventName + "=" + eventValue);
            // The float value is passed unchanged to the native method as the event value.
            gameAnalytics.CallStatic("AddDesignEvents", eventName, eventValue);
        }

        public override void AddBusinessEvents(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            gameAnalytics.CallStatic("AddBusinessEvents", currency, amount, itemType, itemId, cartType, receipt, signature);
        }
    }
}
