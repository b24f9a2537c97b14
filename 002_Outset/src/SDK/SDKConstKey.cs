/*
 * Holds the shared string keys and ids that the SDK layer reads: the package name, a storage key
 * name, per-platform AdMob app and ad unit ids, push, Umeng and license keys, and Google Play
 * SKUs. All fields are public static and not readonly, so any code can reassign them at runtime.
 */
namespace SDK
{
    public static class SDKConstKey
    {
        public static string PACKAGENAME = "sniper.honor.real3d.shooter.assassin.free.android";

        /// <summary>
        /// The value equals the field's name. It is a lookup key and not a token itself.
        /// </summary>
        public static string UserDeviceToken = "UserDeviceToken";

        /// <summary>
        /// One AdMob app id for each platform, plus a fallback for other platforms.
        /// </summary>
        public static string ANDROID_APP_ID = "YOUR_ADMOB_APP_ID";
        public static string IPHONE_APP_ID = "YOUR_ADMOB_APP_ID";
        public static string OTHER_APP_ID = "YOUR_ADMOB_APP_ID";

        // one signal key
        public static string ONE_SIGNAL_APP_ID = "YOUR_ONESIGNAL_APP_ID";

        /// <summary>
        /// Generic banner, interstitial and video unit ids, kept separate from the per-placement
        /// ids below.
        /// </summary>
        public static string bannerID = "YOUR_ADMOB_AD_UNIT_ID";
        public static string screenID = "YOUR_ADMOB_AD_UNIT_ID";
        public static string videoID = "YOUR_ADMOB_AD_UNIT_ID";
        /// <summary>
        /// Per-placement ids come in _ANDROID/_IOS pairs. Names are kept exactly as written, so
        /// lookups must use spellings such as SCREENID_BLACKLISTPASSL_ANDROID and
        /// SCREENID_BATTLEFAILL_IOS.
        /// </summary>
        public static string SCREENID_FIRSTPASSLEVEL_ANDROID = "YOUR_ADMOB_AD_UNIT_ID";
        public static string SCREENID_FIRSTPASSLEVEL_IOS = "YOUR_ADMOB_AD_UNIT_ID";
        public static string SCREENID_NONFIRSTPASS_ANDROID = "YOUR_ADMOB_AD_UNIT_ID";
        public static string SCREENID_NONFIRSTPASS_IOS = "YOUR_ADMOB_AD_UNIT_ID";
        public static string SCREENID_SUDDENMODE_ANDROID = "YOUR_ADMOB_AD_UNIT_ID";
        public static string SCREENID_SUDDENMODE_IOS = "YOUR_ADMOB_AD_UNIT_ID";
        public static string SCREENID_BLACKLISTPASSL_ANDROID = "YOUR_ADMOB_AD_UNIT_ID";
        public static string SCREENID_BLACKLISTPASS_IOS = "YOUR_ADMOB_AD_UNIT_ID";
        public static string SCREENID_BATTLEFAIL_ANDROID = "YOUR_ADMOB_AD_UNIT_ID";
        public static string SCREENID_BATTLEFAILL_IOS = "YOUR_ADMOB_AD_UNIT_ID";
        /// <summary>
        /// Rewarded-video ids follow the same pattern, one pair per placement.
        /// </summary>
        public static string VIDEOID_MAINREWARD_ANDROID = "YOUR_ADMOB_AD_UNIT_ID";
        public static string VIDEOID_MAINREWARD_IOS = "YOUR_ADMOB_AD_UNIT_ID";
        public static string VIDEOID_MISSIONSELECT_ANDROID = "YOUR_ADMOB_AD_UNIT_ID";
        public static string VIDEOID_MISSIONSELECT_IOS = "YOUR_ADMOB_AD_UNIT_ID";
        public static string VIDEOID_ENERGYOUT_ANDROID = "YOUR_ADMOB_AD_UNIT_ID";
        public static string VIDEOID_ENERGYOUT_IOS = "YOUR_ADMOB_AD_UNIT_ID";
        public static string VIDEOID_MISSIONCOMPLETE_ANDROID = "YOUR_ADMOB_AD_UNIT_ID";
        public static string VIDEOID_MISSIONCOMPLETE_IOS = "YOUR_ADMOB_AD_UNIT_ID";
        public static string VIDEOID_DOUBLECOIN_ANDROID = "YOUR_ADMOB_AD_UNIT_ID";
        public static string VIDEOID_DOUBLECOIN_IOS = "YOUR_ADMOB_AD_UNIT_ID";
        public static string VIDEOID_SHOPDIAMOND_ANDROID = "YOUR_ADMOB_AD_UNIT_ID";
        public static string VIDEOID_SHOPDIAMOND_IOS = "YOUR_ADMOB_AD_UNIT_ID";
        public static string VIDEOID_SHOPCOIN_ANDROID = "YOUR_ADMOB_AD_UNIT_ID";
        public static string VIDEOID_SHOPCOIN_IOS = "YOUR_ADMOB_AD_UNIT_ID";

        /// <summary>
        /// One Umeng app key for each platform.
        /// </summary>
        public static string UMENG_APP_KEY_ANDROID = "YOUR_UMENG_APP_KEY";
        public static string UMENG_APP_KEY_IPHONE = "YOUR_UMENG_APP_KEY";

        public static string GOOGLE_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

        /// <summary>
        /// The one-time SKU and the subscription SKU share the package-name prefix and differ only
        /// in their last segment.
        /// </summary>
        public static string GOOGLE_SKU_NORMAL = "sniper.honor.real3d.shooter.assassin.free.android.099";
        public static string GOOGLE_SKU_NORMAL_SUBSCRIPTION = "sniper.honor.real3d.shooter.assassin.free.android.sub";
    }
}
