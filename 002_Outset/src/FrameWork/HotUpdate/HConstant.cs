/*
 * Collects the string settings for fetching game assets: a default local version, the server
 * addresses, the names of the file lists and the folder prefixes.
 */
namespace FrameWork.HotUpdate
{
  
    public static class HConstant
    {
        public const string GAME_NAME = "Sniper";
        public const string Game_Version = "gameVersion";//游戏版本号
        public const string Game_Default_Version = "0.0.1";//游戏本地初始版本号
        /// <summary>
        /// Declared static rather than const, like the other addresses and list names, so it can be
        /// reassigned at runtime.
        /// </summary>
        public static string WEB_ASSETS_BUNDLE_URL = "https://hotdata.example/";//服务器下载地址，可直接访问
        public const string VERSION_TXT = "version.txt";
        /// <summary>
        /// Starts empty and is writable.
        /// </summary>
        public static string SERVIER_GAME_VERSION = string.Empty;//服务器游戏版本号
        public static string SERVICE_GAME_VERSION_URL = "https://version-api.example/main";
        
        public static string FIRST_PACKAGE_FILE_LIST = "files.txt";
        public static string UPDATE_RESOURCE_FILE_LIST = "hotFiles.txt";//更新内容列表
        public static string CHAPTER_DOWNLOAD_LIST_FILE = "chapter_download_list.txt";
        public static string WEAPON_DOWNLOAD_LIST_FILE = "weapon_download_list.txt";
        /// <summary>
        /// Each folder prefix ends in "/" so a file name can be appended directly.
        /// </summary>
        public static string PATH_AI = "ai/";
        public static string PATH_SCENE = "scene/";
        public static string PATH_Weapon = "weapon/";
    }
}
