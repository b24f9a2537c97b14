/*
 * Static configuration read across the game: server roots and ports for several environments,
 * network timing, channel names, database file paths and save folders. The platform decides which
 * HTTP root and channel name the getters return. Every value is fixed except isHotUpdata and
 * PASSWORD, which are plain static fields that any code may change.
 */
using UnityEngine;

namespace Outset
{
    public class CommonConstants
    {
        public static string TalkingDataID { get { return STRING_TALKINGDATA_APPID; } }
        public static string HTTPServerRoot
        {
            get
            {
                // Android takes the Android root. Every other platform, editor and iOS included,
                // takes the general production root.
                if (Application.platform == RuntimePlatform.Android)
                {
                    return ENV_SETTING_PROD_ANDRIUD_HTTP_SERVER_ROOT;
                }
                else
                {
                    return ENV_SETTING_PROD_HTTP_SERVER_ROOT;
                }
            }
        }
        public static string TALKINGDATA_CHANNEL_ID
        {
            get
            {
                // Only the QA channel names are chosen here: Android's for Android, and the iOS
                // one for everything else.
                return Application.platform == RuntimePlatform.Android ? STRING_CHANNEL_QA_ANDROID : STRING_CHANNEL_QA_IOS;
            }
        }


        public static readonly string STRING_GAME_VERSION = "1.0.4";
        public static readonly float ENV_SETTING_PING_INTERVAL = 5f;
        public static readonly float ENV_SETTING_TCP_RECONNECT_INTERVAL = 5f;
        public static readonly float ENV_SETTING_HTTP_TIMEOUT = 10f;
        public static readonly int ENV_SETTING_HTTP_MAX_CONCURRENT_CONNECT = 3;

        /// <summary>
        /// HTTPServerRoot reads only the two production roots, so these dev and QA entries do not
        /// change what it returns.
        /// </summary>
        public static readonly string ENV_SETTING_DEV_HTTP_SERVER_ROOT = "https://api.example";
        public static readonly string ENV_SETTING_DEV_TCP_SERVER = "game-dev.example";
        public static readonly int ENV_SETTONG_DEV_TCP_PORT = 8888;

        public static readonly string ENV_SETTING_QA_HTTP_SERVER_ROOT = "https://api.example";
        public static readonly string ENV_SETTING_QA_TCP_SERVER = "game-qa.example";
        public static readonly int ENV_SETTONG_QA_TCP_PORT = 8888;

        public static readonly string ENV_SETTING_PROD_HTTP_SERVER_ROOT = "https://api.example";
        public static readonly string ENV_SETTING_PROD_TCP_SERVER = "game.example";
        public static readonly int ENV_SETTONG_PROD_TCP_PORT = 8888;

        public static readonly string ENV_SETTING_PROD_ANDRIUD_HTTP_SERVER_ROOT = "https://api.example";
        public static readonly string ENV_SETTING_PROD_ANDRIUD_TCP_SERVER = "game-a.example";
        public static readonly int ENV_SETTONG_PROD_ANDRIUD_TCP_PORT = 8888;

        public static readonly string ENV_SETTING_INTERNAL_CRASHREPORT_SERVER = "http://192.168.11.75:8082/crash/report";

        public static readonly string RES_VERSION_URL = "https://res-api.example/main";
        public static readonly string RES_STATIC_URL = "https://static.example/";
        public static readonly string RES_URL = "http://hotdata.example/";


        public static bool isHotUpdata = false;
        public static readonly string STRING_TALKINGDATA_APPID = "YOUR_TALKINGDATA_APP_ID";
        public static readonly string STRING_TALKINGDATA_APPID_QA = "YOUR_TALKINGDATA_APP_ID";
        public static readonly string STRING_CHANNEL_OFFICIAL_IOS = "official_app_store";
        public static readonly string STRING_CHANNEL_OFFICIAL_ANDROID = "official_google_play";
        public static readonly string STRING_CHANNEL_QA_IOS = "QA_app_store";
        public static readonly string STRING_CHANNEL_QA_ANDROID = "QA_google_play";
        /// <summary>
        /// These two hold the same path and start with a slash, so they append directly to a root
        /// such as streamingAssetsPath.
        /// </summary>
        public static readonly string NET_DATA_DB = "/DB/data.db";
        public static readonly string SINGLE_DATA_DB = "/DB/data.db";
        public static readonly string SINGLE_DATA_DB_LOCK = "/DB/data_lock.db";
        /// <summary>
        /// The player database names carry no folder or slash, unlike the data paths above, so
        /// callers must add both.
        /// </summary>
        public static readonly string PLAYER_DB = "player.db";
        public static readonly string PLAYER_DB_LOCK = "player_lock.db";
        public static string PASSWORD = "YOUR_DB_PASSWORD";
        public static readonly string GAME_NAME = "sniper";
        public static readonly float SENSITIVITY_MIN = 0f;
        public static readonly float SENSITIVITY_MAX = 1f;
        public static readonly int COOP_PREPARE_REVIVAL_X1_DEFAULT = 0;
        public static readonly string STRING_ADJUST_APP_TOKEN = "YOUR_ADJUST_APP_TOKEN";
        /// <summary>
        /// These paths are computed once, when the class is first initialized. The first use of
        /// CommonConstants must therefore happen on Unity's main thread, where persistentDataPath
        /// may be read.
        /// </summary>
        public static readonly string STRING_LOADINGBG_SAVEPATH = Application.persistentDataPath + "/Res/LoadingPics/";
        public static readonly string STRING_ADVERTISE_PIC_SAVEPATH = Application.persistentDataPath + "/Res/AdvertisePics/";
        public static readonly string STRING_PLAYERICON_SAVEPATH = Application.persistentDataPath + "/Res/PlayerIcon/";

        /// <summary>
        /// Returns false on every platform, so OBB expansion support is off.
        /// </summary>
        public static bool AndroidOBBSupport()
        {
            return false;
        }
    }
}
