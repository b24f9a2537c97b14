/*
 * Sends Adjust events through JNI to the native Adjust Android SDK. Both public senders build a
 * com.adjust.sdk.AdjustEvent from the token and attach the value as a callback parameter keyed by
 * the event name, then hand the event to the static Adjust.trackEvent. PaySendEvent also sets
 * revenue between building and tracking. Callers pass one of the name fields together with its
 * matching token field.
 */
using UnityEngine;

namespace SDK
{
    /// <summary>
    /// Adjust event names (also used as PlayerPrefs keys by AdjustManager) with their event tokens,
    /// and the calls that track them through the Adjust Android SDK.
    /// </summary>
    public static class AdjustEventKey
    {
        public static string iap = "iap";
        public static string iapToken = "YOUR_ADJUST_EVENT_TOKEN";
        public static string iapevent = "iapevent";
        public static string iapeventToken = "YOUR_ADJUST_EVENT_TOKEN";
        public static string iapuser = "iapuser";
        public static string iapuserToken = "YOUR_ADJUST_EVENT_TOKEN";
        public static string LaunchEvent = "LaunchEvent";
        public static string LaunchEventToken = "YOUR_ADJUST_EVENT_TOKEN";
        public static string LaunchUser = "LaunchUser";
        public static string LaunchUserToken = "YOUR_ADJUST_EVENT_TOKEN";
        public static string Tutorials = "Tutorials";
        public static string TutorialsToken = "YOUR_ADJUST_EVENT_TOKEN";
        public static string Login3DaysEvent = "Login3DaysEvent";
        public static string Login3DaysEventToken = "YOUR_ADJUST_EVENT_TOKEN";
        public static string RewardVideo = "RewardVideo";
        public static string RewardVideoToken = "YOUR_ADJUST_EVENT_TOKEN";
        public static string RewardVideoUser = "RewardVideoUser";
        public static string RewardVideoUserToken = "YOUR_ADJUST_EVENT_TOKEN";
        public static string ShareFB = "ShareFB";
        public static string ShareFBToken = "YOUR_ADJUST_EVENT_TOKEN";

        /// <summary>
        /// Sends a plain event with no revenue: build it, then track it right away.
        /// </summary>
        public static void DirectSendEvent(string eventName, string eventToken, string value)
        {
            TrackEvent(NewEvent(eventName, eventToken, value));
        }

        /// <summary>
        /// Revenue is set on the event object before trackEvent, because the event is sent when it
        /// is tracked.
        /// </summary>
        public static void PaySendEvent(string eventName, string eventToken, double revenue, string currency, string value)
        {
            AndroidJavaObject adjustEvent = NewEvent(eventName, eventToken, value);
            adjustEvent.Call("setRevenue", revenue, currency);
            TrackEvent(adjustEvent);
        }

        private static AndroidJavaObject NewEvent(string eventName, string eventToken, string value)
        {
            // The Java constructor takes only the token; the event name is used only as the
            // callback parameter key on the next line.
            AndroidJavaObject adjustEvent = new AndroidJavaObject("com.adjust.sdk.AdjustEvent", eventToken);
            adjustEvent.Call("addCallbackParameter", eventName, value);
            return adjustEvent;
        }

        private static void TrackEvent(AndroidJavaObject adjustEvent)
        {
            // The using block disposes the JNI class reference once the static call returns.
            using (AndroidJavaClass adjust = new AndroidJavaClass("com.adjust.sdk.Adjust"))
            {
                adjust.CallStatic("trackEvent", adjustEvent);
            }
        }
    }
}
