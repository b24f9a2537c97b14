/*
 * Static helpers for the hot-update flow: they build the local data folder and the bundled-content
 * path for each platform, hash files with MD5, create files and folders, and report network state
 * and free disk space. Version checks draw on three sources: version.txt under DataPath, the
 * "gameVersion" PlayerPrefs key, and HConstant.SERVIER_GAME_VERSION, which GetServiceGameVersion
 * fills through MyWWWDownloader. isVersionChanged compares against whatever HConstant holds at
 * that moment, so the server request should finish first.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FrameWork.HotUpdate
{
	/// <summary>
	/// 工具类
	/// </summary>
	public static class HUtils
	{

		/// <summary>
		/// 是否是安卓平台
		/// </summary>
		/// <returns></returns>
		public static bool IsAndroidPlatform()
		{
			return Application.platform == RuntimePlatform.Android;
		}

		/// <summary>
		/// 根据平台 返回 各平台特定的 目录
		/// </summary>
		/// <returns></returns>
		public static string GetPlatform()
		{
			// Returns the fixed folder name "android" on every platform, so DataPath uses it in
			// the editor and on iOS as well.
			return "android";
		}

		/// <summary>
		/// 游戏数据储存目录
		/// </summary>
		public static string DataPath
		{
			get
			{
				string path = "Sniper";
				if (Application.isMobilePlatform)//如果是移动平台
				{
					// On mobile, data lives under persistentDataPath, giving a path like
					// ".../Sniper/android/".
					return Application.persistentDataPath + "/" + path + "/" + GetPlatform() + "/";
				}
				else if (Application.platform == RuntimePlatform.OSXEditor)
				{
					// In the macOS editor dataPath ends in the Assets folder, and cutting after
					// its last '/' gives the project root, so "/proj/Assets" becomes
					// "/proj/Sniper/android/".
					int i = Application.dataPath.LastIndexOf('/');
					return Application.dataPath.Substring(0, i + 1) + path + "/" + GetPlatform() + "/";
				}
				else
				{
					// Every other platform, the Windows editor included, uses a fixed folder on
					// drive C.
					return "c:/" + path + "/" + GetPlatform() + "/"; ;
				}
			}
		}

		/// <summary>
		/// 游戏应用程序路径
		/// </summary>
		public static string AppContentPath
		{
			get
			{
				string path = string.Empty;
				switch (Application.platform)
				{
					case RuntimePlatform.Android:
						// On Android the streaming assets are inside the APK and are addressed
						// with a jar:file URL; the try block only logs each listed file or the
						// exception message, and this path is returned either way.
						path = "jar:file://" + Application.streamingAssetsPath + "!/assets/";
						try
						{
							string[] dd = Directory.GetFiles(path, ".*",SearchOption.AllDirectories);
							for (int i = 0; i < dd.Length; i++)
							{
								Debug.Log("----------" + dd[i]);
							}
						}
						catch (System.Exception e)
						{
							Debug.Log("----------" + e.Message);
						}
						break;
					case RuntimePlatform.IPhonePlayer:
						// iOS players keep StreamingAssets content in the Raw folder under
						// dataPath.
						path = Application.dataPath + "/Raw/";
						break;
					default:
						path = Application.dataPath + "/StreamingAssets/";
						break;
				}
				return path;
			}
		}

		/// <summary>
		/// 计算文件的 MD5 值
		/// </summary>
		public static string md5file(string file)
		{
			try
			{
				// The file is hashed in one pass, and the 16-byte digest becomes 32 lowercase hex
				// characters through "x2".
				FileStream fs = new FileStream(file, FileMode.Open);
				MD5 md5 = new MD5CryptoServiceProvider();
				byte[] retVal = md5.ComputeHash(fs);
				fs.Close();

				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < retVal.Length; i++)
				{
					sb.Append(retVal[i].ToString("x2"));
				}
				return sb.ToString();
			}
			catch (System.Exception ex)
			{
				// Any failure, such as a missing file, is rethrown as a plain Exception that
				// carries only the original message.
				throw new System.Exception("md5file() fail, error:" + ex.Message);
			}
		}

		/// <summary>
		/// 判断文件是否存在
		/// </summary>
		/// <param name="file"></param>
		/// <returns></returns>
		public static bool IsExit(string file)
		{
			return File.Exists(file);
		}

		/// <summary>
		/// 创建文件夹
		/// </summary>
		/// <param name="filePath"></param>
		public static void CreateDirectory(string filePath)
		{
			if (!string.IsNullOrEmpty(filePath))
			{
				// Only the parent folder of filePath is created, so "a/b/c.txt" creates "a/b";
				// null or empty input does nothing.
				var dirpath = Path.GetDirectoryName(filePath);
				if (!Directory.Exists(dirpath))
				{
					Directory.CreateDirectory(dirpath);
				}
			}
		}

		/// <summary>
		/// 创建文件
		/// </summary>
		public static void CreatFile(string filePath, byte[] bytes)
		{
			FileInfo fileInfo = new FileInfo(filePath);
			// FileInfo.Create overwrites an existing file, so the bytes replace any earlier
			// content.
			Stream stream = fileInfo.Create();
			stream.Write(bytes, 0, bytes.Length);
			stream.Close();
			stream.Dispose();
		}

		//------------------------------------------------------------------
		// 是否是第一次运行游戏
		//-------------------------------------------------------------------
		public static bool IsFirstRunGame()
		{
			// The key is written only by SetLocalGameVersion, so this stays true until a version
			// has been stored once.
			return !PlayerPrefs.HasKey("gameVersion");
		}

		public static bool isNetworking
		{
			get
			{
				// Any reachability other than NotReachable, Wi-Fi or carrier data, counts as
				// online.
				return Application.internetReachability != NetworkReachability.NotReachable;
			}
		}

		public static bool IsWifi()
		{
			return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		public static bool IsMobileData()
		{
			return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
		}

		/// <summary>
		/// 获取当前游戏版本号
		/// </summary>
		/// <returns></returns>
		public static string GetCurrentGameVersion()
		{
			// Returns null while version.txt has not been written, which isVersionChanged treats
			// as different from any non-null server version.
			string filePath = DataPath + "version.txt";
			if (File.Exists(filePath))
			{
				return File.ReadAllText(filePath);
			}
			return null;
		}

		/// <summary>
		/// 获取服务器平台最新游戏版本号
		/// </summary>
		/// <returns></returns>
		public static IEnumerator GetServiceGameVersion()
		{
			Debug.Log("开始获取游戏服务器最新版本...");
			// The request is skipped once a version is cached; the downloader writes the value
			// only on success, so after a failed request a later call tries again.
			if (HConstant.SERVIER_GAME_VERSION == string.Empty)//避免多次下载
			{
				// Yielding the returned process makes the calling coroutine wait until the
				// download completes, whether it succeeded or not.
				yield return Singleton<MyWWWDownloader>.Instance.StartDownLoad(HConstant.SERVICE_GAME_VERSION_URL);
			}
		}

		/// <summary>
		/// 判断是否是最新版本
		/// </summary>
		/// <returns></returns>
		public static bool isVersionChanged()
		{
			// Plain string comparison, so "1.2" and "1.2.0" count as different versions.
			return GetCurrentGameVersion() != HConstant.SERVIER_GAME_VERSION;
		}



		//-------------------Cache、PlayerPrefabs------------------------

		public static void SetLocalGameVersion(string version)
		{
			PlayerPrefs.SetString("gameVersion", version);
		}

		public static string GetLocalGameVersion()
		{
			// Returns an empty string when the key has never been set.
			return PlayerPrefs.GetString("gameVersion");
		}

		public static bool IsVersionChangeBig(string serviceVersion, string localVersion)
		{
			// Each string needs at least two dot-separated parts or the [1] index throws; server
			// "1.3.0" against local "1.2.5" differ in the second part and return true, while
			// "1.2.9" against "1.2.5" return false.
			var aa = serviceVersion.Split(new char[] { '.' });
			var bb = localVersion.Split(new char[] { '.' });
			// 前两位不同视为大版本更新
			return aa[0] != bb[0] || aa[1] != bb[1];
		}

		/// <summary>
		/// 判断文件是否已下载
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static bool HasFile(string path) { return File.Exists(path); }

		/// <summary>
		/// 判断AB文件是否已下载
		/// </summary>
		/// <param name="assetName"></param>
		/// <returns></returns>
		public static bool IsDownloaded(string assetName)
		{
			// An asset counts as downloaded only when an int key with its name holds the value 1.
			return PlayerPrefs.HasKey(assetName) && PlayerPrefs.GetInt(assetName) == 1;
		}

		/// <summary>
		/// 获取剩余空间
		/// </summary>
		/// <returns>the free disk space.</returns>
		public static long GetFreeDiskSpace()
		{
			try
			{
				//call native plugin (android) to get free disk space
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						// Calls a static GetFreeDiskSpace method through the current activity
						// object; off Android, or when the call fails, the exception is logged
						// instead.
						long size = jo.CallStatic<long>("GetFreeDiskSpace");
						return size;
					}
				}
			}
			catch (System.Exception e)
			{
				Debug.Log("获取剩余空间异常：" + e.Message);
			}
			// Fallback of 10 * 1024000 = 10,240,000, returned whenever the native call did not
			// return.
			return 10 * 1024000L;
		}
	}
}
