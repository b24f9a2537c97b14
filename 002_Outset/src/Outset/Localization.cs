/*
 * Holds one shared table that maps lowercase keys to translated strings. The first access to
 * Instance does three things in order: it picks a language from a stored index or from the system
 * language, scans persistent data for .dat language files, and loads the table. If the current
 * language has no .dat file, the table comes from a content_<code>.txt file instead.
 * SwitchLanguage saves a player choice and reloads the .dat table, while ChangeLanguage reparses a
 * named .txt file and then notifies listeners and pages. Each load clears the table before filling
 * it, and GetText reads from it.
 */
using UnityEngine;
namespace Outset
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	public class Localization
	{
		/// <summary>
		/// This language enum is kept in step with Language_int by GetDefaultLanguage, which never
		/// changes _curLanguage.
		/// </summary>
		public CurlanguageS _curl = CurlanguageS.ch_s;
		
		/// <summary>
		/// Maps a lowercase key to its translated text. ParseLanguageFileTemp and
		/// LoadLanguageFromFile both clear it before filling it.
		/// </summary>
		private Dictionary<string, string> _wordDict = new Dictionary<string, string>();
		/// <summary>
		/// Code of the active .dat language, used as a key into supportedLanguages. It is set by
		/// ScanLocalLanguageFiles or SwitchLanguage.
		/// </summary>
		private string _curLanguage = string.Empty;
		
		public string CurLanguage {
			get {
				return _curLanguage;
			}	
		}
		
		/// <summary>
		/// Only SwitchLanguage assigns this, so GetFont returns null until a switch has happened.
		/// </summary>
		private static Font curFont;
		
		/// <summary>
		/// 初始化语言
		/// </summary>
		/// <returns></returns>
		private string GetDefaultLanguage()
		{
			// A stored index from 0 to 8 under "ChangeLanguage" wins. Any other stored value
			// except -1 matches no branch and returns "en" without touching _curl or Language_int.
			// Example: a stored 3 gives "fr", Language_int 3 and _curl fr.
			int lan = PlayerPrefs.GetInt ("ChangeLanguage", -1);
			
			var lanstr = "en";
			if(lan != -1){
				if(lan == 0){
					lanstr = "en";
					Language_int = 0;
					_curl = CurlanguageS.en;
				}
				if(lan == 1){
					lanstr = "ch_s";
					Language_int = 1;
					_curl = CurlanguageS.ch_s;
				}
				if(lan == 2){
					lanstr = "ch_t";
					Language_int = 2;
					_curl = CurlanguageS.ch_t;
				}
				if(lan == 3){
					lanstr = "fr";
					Language_int = 3;
					_curl = CurlanguageS.fr;
				}
				if(lan == 4){
					lanstr = "de";
					Language_int = 4;
					_curl = CurlanguageS.de;
				}
				if(lan == 5){
					lanstr = "jp";
					Language_int = 5;
					_curl = CurlanguageS.jp;
				}
				if(lan == 6){
					lanstr = "es";
					Language_int = 6;
					_curl = CurlanguageS.es;
				}
				if(lan == 7){
					lanstr = "pt";
					Language_int = 7;
					_curl = CurlanguageS.pt;
				}
				if(lan == 8){
					lanstr = "be";
					Language_int = 8;
					_curl = CurlanguageS.be;
				}
				return lanstr;
			}
			// With no stored choice, the OS language decides. Chinese and ChineseSimplified both
			// give ch_s, Russian gives "be" with index 8, and any unlisted language gives en with
			// index 0.
			SystemLanguage language = Application.systemLanguage;
			switch(language)
			{
				case SystemLanguage.ChineseSimplified:
				case SystemLanguage.Chinese:
					_curl = CurlanguageS.ch_s;
					lanstr = "ch_s";
					Language_int = 1;
					break;
				case SystemLanguage.ChineseTraditional:
					_curl = CurlanguageS.ch_t;
					Language_int = 2;
					lanstr = "ch_t";
					break;
				case SystemLanguage.French:
					_curl = CurlanguageS.fr;
					Language_int = 3;
					lanstr = "fr";
					break;
				case SystemLanguage.German:
					_curl = CurlanguageS.de;
					Language_int = 4;
					lanstr = "de";
					break;
				case SystemLanguage.Portuguese:
					_curl = CurlanguageS.pt;
					Language_int = 7;
					lanstr = "pt";
					break;
				case SystemLanguage.Russian:
					_curl = CurlanguageS.be;
					Language_int = 8;
					lanstr = "be";
					break;
				case SystemLanguage.English:
					_curl = CurlanguageS.en;
					lanstr = "en";
					Language_int = 0;
					break;
				case SystemLanguage.Japanese:
					_curl = CurlanguageS.jp;
					Language_int = 5;
					lanstr = "jp";
					break;
				case SystemLanguage.Spanish:
					_curl = CurlanguageS.es;
					Language_int = 6;
					lanstr = "es";
					break;
				default:
					_curl = CurlanguageS.en;
					lanstr = "en";
					Language_int = 0;
					break;
			}
			Debug.Log(lanstr);
			return lanstr;
		}
		
		private static volatile Localization _instance;
		private static object syncRoot = new object();
		
		public static Localization Instance {
			get {
				// The order matters. GetDefaultLanguage sets _curl and Language_int,
				// ScanLocalLanguageFiles sets _curLanguage and the supported list, and
				// LoadLanguageFromFile needs both.
				if (_instance == null) {
					lock (syncRoot) {
						if (_instance == null) {
							_instance = new Localization();
							var str = _instance.GetDefaultLanguage ();
							Debug.Log("------dangqianyuyan" + str);
							_instance.ScanLocalLanguageFiles();
							_instance.LoadLanguageFromFile();
						}
					}
				}
				return _instance;
			}
		}
		
		/// <summary>
		/// Invoked by ChangeLanguage after the table is reloaded and before the UI refresh events
		/// are sent.
		/// </summary>
		public System.Action ChangeLanguageCallBack;
		/// <summary>
		/// Uses the same 0 to 8 numbering as the "ChangeLanguage" PlayerPrefs value.
		/// </summary>
		public int Language_int;
		
		/// <summary>
		/// info is a file name without extension under Localization/. Parsing runs first, so the
		/// callback and refresh events already see the new words.
		/// </summary>
		public void ChangeLanguage(string info)
		{
			ParseLanguageFileTemp (info);
			if (ChangeLanguageCallBack != null)
				ChangeLanguageCallBack ();
			
			EventDispatcher.SendEvent (UIEventKeyDef.UI_GameMianPage_RefreshUI);
			EventDispatcher.SendEvent (UIEventKeyDef.UI_Refresh_StoreItemCell);
			FrameWork.Singleton<PageManager>.Instance.ChangeLanguageRefreshLabel ();
		}
		
		private void ParseLanguageFileTemp(string fileName)
		{
			string contentPath = string.Empty;
			// When isHotUpdata is on, the hot-update data path replaces streaming assets.
			if (CommonConstants.isHotUpdata) {
				contentPath = Util.DataPath;
			} else {
				contentPath = Application.streamingAssetsPath;
			}
			
			string[] lines;
			// On any read failure, including a missing file, the same name is loaded as a
			// TextAsset through ResManager. Lines split on '\n' keep a trailing '\r', which Trim
			// removes later.
			try {
				lines = System.IO.File.ReadAllLines(contentPath + "/Localization/" + fileName + ".txt");
			}
			catch (System.Exception) {
				TextAsset ta1 = ResManager.GetInstance().Load("Localization/" + fileName, false) as TextAsset;
				lines = ta1.text.Split('\n');
			}
			
			
			_wordDict.Clear();
			string lanin = GetDefaultLanguage();
			
			for (int i = 0; i < lines.Length; ++i) {
				// Lines starting with // and blank lines are skipped.
				if (lines[i].Trim().StartsWith("//") || ((lines[i].Trim() == string.Empty))) continue;
				
				// Empty pieces are dropped, so a line such as "a==b" still splits into two parts.
				string[] elems = lines[i].Split(new char[] { '=' }, System.StringSplitOptions.RemoveEmptyEntries);
				// With more than two parts, everything after the key is joined back with '='.
				// Example: "k=a=b" gives ["k", "a=b"].
				if (elems.Length > 2) {
					int j;
					for (j = 2; j < elems.Length; ++j) {
						string[] strArr;
						(strArr = elems)[1] = strArr[1] + "=" + elems[j];
					}
					
					List<string> ss = new List<string>();
					ss.Add(elems[0]);
					ss.Add(elems[1]);
					elems = new string[2];
					elems = ss.ToArray();
				}
				
				Assert.Be(elems.Length == 2,
				          string.Format("[Localization] Language File [{0}.txt] line [{1}] has wrong key value.", _curLanguage, i + 1)
				          );
				
				string key = elems[0].Trim();
				// Keys are lowercased so that GetText lookups ignore case.
				key = key.ToLower();
				string word = elems[1].Trim();
				// A literal backslash followed by n in the file becomes a real line break.
				word = word.Replace("\\n", "\n");
				// The first value for a key is kept, and later duplicates are logged as errors.
				if(!_wordDict.ContainsKey(key))
					_wordDict.Add(key, word);
				else{
					Debug.LogError("RepeatKey:" + key);
				}
			}
		}
		
		/// <summary>
		/// The choice comes from _curLanguage, not the argument. ch_s gets the built-in Arial font,
		/// and any other code loads Oswald-Regular from Resources.
		/// </summary>
		Font GetFontByLanguage(string lan)
		{
			Font LocFont;
			if (_curLanguage == "ch_s")
				LocFont = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			else
				LocFont = Resources.Load("Fonts/Oswald-Regular", typeof(Font)) as Font;
			
			return LocFont;
		}
		
		public Font GetFont()
		{
			return curFont;
		}

		/// <summary>
		/// Maps a language code (the file name without "content_" and ".dat") to the full path of
		/// its .dat file. ScanLocalLanguageFiles rebuilds it.
		/// </summary>
		private Dictionary<string, string> supportedLanguages = new Dictionary<string, string>();
		public Dictionary<string, string> SupportedLanguages
		{
			get { return supportedLanguages; }
		}

		/// <summary>
		/// Keyed by Unity SystemLanguage names. "name" is the short code compared against .dat
		/// codes, "content" is the display name, and "sort" is stored as a string.
		/// </summary>
		public static Dictionary<string, Dictionary<string, string>> languageMapping = new Dictionary<string, Dictionary<string, string>>()
		{
			{"Chinese", new Dictionary<string, string>(){{"name", "ch_s"}, {"content", "简体中文"}, {"icon", "ch_s"}, {"language", "Chinese"}, {"sort", "119"}}},
			{"English", new Dictionary<string, string>(){{"name", "en"}, {"content", "English"}, {"icon", "en"}, {"language", "English"}, {"sort", "101"}}},
			{"French", new Dictionary<string, string>(){{"name", "fr"}, {"content", "Français"}, {"icon", "fr"}, {"language", "French"}, {"sort", "102"}}},
			{"Italian", new Dictionary<string, string>(){{"name", "it"}, {"content", "Italiano"}, {"icon", "it"}, {"language", "Italian"}, {"sort", "103"}}},
			{"German", new Dictionary<string, string>(){{"name", "de"}, {"content", "Deutsch"}, {"icon", "de"}, {"language", "German"}, {"sort", "104"}}},
			{"Spanish", new Dictionary<string, string>(){{"name", "sp"}, {"content", "Español"}, {"icon", "sp"}, {"language", "Spanish"}, {"sort", "105"}}},
			{"Russian", new Dictionary<string, string>(){{"name", "ru"}, {"content", "Русский"}, {"icon", "ru"}, {"language", "Russian"}, {"sort", "106"}}},
			{"Korean", new Dictionary<string, string>(){{"name", "kr"}, {"content", "한국어"}, {"icon", "kr"}, {"language", "Korean"}, {"sort", "107"}}},
			{"Japanese", new Dictionary<string, string>(){{"name", "jp"}, {"content", "日本語"}, {"icon", "jp"}, {"language", "Japanese"}, {"sort", "108"}}},
			{"Arabic", new Dictionary<string, string>(){{"name", "ar"}, {"content", "العربية"}, {"icon", "ar"}, {"language", "Arabic"}, {"sort", "110"}}},
			{"Norwegian", new Dictionary<string, string>(){{"name", "nor"}, {"content", "Norsk"}, {"icon", "nor"}, {"language", "Norwegian"}, {"sort", "111"}}},
			{"Dutch", new Dictionary<string, string>(){{"name", "du"}, {"content", "Nederlands"}, {"icon", "du"}, {"language", "Dutch"}, {"sort", "112"}}},
			{"Thai", new Dictionary<string, string>(){{"name", "dai"}, {"content", "ไทย"}, {"icon", "dai"}, {"language", "Thai"}, {"sort", "113"}}},
			{"Turkish", new Dictionary<string, string>(){{"name", "tur"}, {"content", "Türkçe"}, {"icon", "tur"}, {"language", "Turkish"}, {"sort", "114"}}},
			{"Vietnamese", new Dictionary<string, string>(){{"name", "vi"}, {"content", "Tiếng Việt"}, {"icon", "vi"}, {"language", "Vietnamese"}, {"sort", "115"}}},
			{"Indonesian", new Dictionary<string, string>(){{"name", "indo"}, {"content", "Indonesia"}, {"icon", "indo"}, {"language", "Indonesian"}, {"sort", "116"}}},
			{"ChineseSimplified", new Dictionary<string, string>(){{"name", "ch_s"}, {"content", "简体中文"}, {"icon", "ch_s"}, {"language", "ChineseSimplified"}, {"sort", "118"}}},
			{"ChineseTraditional", new Dictionary<string, string>(){{"name", "ch_t"}, {"content", "繁體中文"}, {"icon", "ch_t"}, {"language", "ChineseTraditional"}, {"sort", "117"}}},
			{"Hebrew", new Dictionary<string, string>(){{"name", "hebrew"}, {"content", "עברית"}, {"icon", "hebrew"}, {"language", "Hebrew"}, {"sort", "120"}}},
			{"Portuguese", new Dictionary<string, string>(){{"name", "por"}, {"content", "Português"}, {"icon", "por"}, {"language", "Portuguese"}, {"sort", "109"}}},
		};

		/// <summary>
		/// Searches for an entry whose "name" equals key and returns null when none matches.
		/// </summary>
		public Dictionary<string, string> GetLanguagesInfo(string key)
		{
			foreach (var item in languageMapping)
			{
				if (item.Value["name"] == key)
				{
					return item.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// Converts a SystemLanguage name to a short code. Example: "Japanese" gives "jp", and a
		/// name not in the mapping, such as "Unknown", gives "en".
		/// </summary>
		public static string SystemLanguage2Simple(string lang)
		{
			if (languageMapping.ContainsKey(lang))
			{
				return languageMapping[lang]["name"];
			}
			return "en";
		}

		public void ScanLocalLanguageFiles()
		{
			supportedLanguages.Clear();
			
			// Without a lang folder, the supported list stays empty and _curLanguage is left
			// unchanged, so LoadLanguageFromFile takes the .txt route.
			string langFilesDir = Application.persistentDataPath + "/lang";
			if (!Directory.Exists(langFilesDir))
			{
				return;
			}
			
			
			string[] files = Directory.GetFiles(langFilesDir, "*.dat");
			foreach (var file in files)
			{
				string key = Path.GetFileNameWithoutExtension(file);
				// Example: content_fr.dat becomes the key "fr".
				key = key.Replace("content_", string.Empty);
				Debug.Log("Language:" + key + "   file:" + file);
				supportedLanguages.Add(key, file);
			}

			// The player's explicit choice takes priority, then the stored automatic choice, then
			// the system language.
			if (PlayerPrefs.HasKey(KEY_LANG_PLAYER))
			{
				//Player select language
				_curLanguage = PlayerPrefs.GetString(KEY_LANG_PLAYER);
			}
			else if (PlayerPrefs.HasKey(KEY_LANG_AUTO))
			{
				_curLanguage = PlayerPrefs.GetString(KEY_LANG_AUTO);
			}
			else
			{
				//First start game
				string autoLang = SystemLanguage2Simple(Application.systemLanguage.ToString());
				// On first run the system language is used if its .dat file exists, otherwise en.
				// The automatic choice is saved only when at least one file exists, so a later
				// scan that finds files decides again.
				_curLanguage = supportedLanguages.ContainsKey(autoLang) == true ? autoLang : "en";
				if (supportedLanguages.Count > 0)
				{
					PlayerPrefs.SetString(KEY_LANG_AUTO, _curLanguage);
				}
			}
		}

		public bool ShouldPromptSwithLanguage()
		{
			// Once the player has chosen, no prompt is shown.
			if (PlayerPrefs.HasKey(KEY_LANG_PLAYER))
			{
				return false;
			}
			string autoLang = PlayerPrefs.GetString(KEY_LANG_AUTO);
			string now = SystemLanguage2Simple(Application.systemLanguage.ToString());
			// Otherwise a prompt is suggested when the system language differs from the automatic
			// choice and has a file. Example: auto "en", device now French, content_fr.dat present
			// gives true.
			return (autoLang != now) && supportedLanguages.ContainsKey(now);
		}

		public void LoadLanguageFromFile()
		{
			_wordDict.Clear();
			// If the current code has no .dat file, the code from GetDefaultLanguage is used to
			// parse content_<code> from the .txt location.
			if (!supportedLanguages.ContainsKey(_curLanguage))
			{
				Debug.Log("*************** No supported language, use en instead!");
				string lanin = GetDefaultLanguage();
				_instance.ParseLanguageFileTemp("content_" + lanin);
				return;
			}
			string file = supportedLanguages[_curLanguage];
			using (StreamReader sr = new StreamReader(file))
			{
				// Peek returns -1 at the end of the stream, which ends the loop.
				while (sr.Peek() >= 0)
				{
					string line = sr.ReadLine().Trim();
					// Here lines starting with "#" are also treated as comments, unlike in the
					// .txt parser.
					if (line == string.Empty || line.StartsWith("//") || line.StartsWith("#"))
					{
						continue;
					}
					// Splits at the first '=', so values may contain '='; "key=" gives an empty
					// word. Each line is trimmed, and so is the key.
					int splitIdx =  line.IndexOf('=');
					Assert.Be(splitIdx != -1 , 
						string.Format("[Localization] Language File [{0}.dat] line [{1}] bad format.", this._curLanguage, line)
					          );
					string key    = string.Empty;
					string word   = string.Empty;
					key  = line.Substring(0, splitIdx).Trim().ToLower();
					if (line.Length > splitIdx + 1)
					{
						word = line.Substring(splitIdx + 1);
					}
					word = word.Replace("\\n", "\n");
					// Unlike the .txt parser, this drops duplicates silently and keeps the first
					// value.
					if (!_wordDict.ContainsKey(key))
						_wordDict.Add(key, word);
				}
			}
			Debug.Log("*************** Load language:" + _curLanguage);
		}

		/// <summary>
		/// When this key has no entry, GetText returns an empty string instead of the error text.
		/// </summary>
		public static string defaultKey = "default";
		
		public void SwitchLanguage(string lang)
		{
			// An unsupported code is ignored and nothing is saved.
			if (!supportedLanguages.ContainsKey(lang))
			{
				Debug.Log("Specified language is not supported yet:" + lang);
				return;
			}
			// The choice is saved before loading, so ScanLocalLanguageFiles picks it up on the
			// next start.
			PlayerPrefs.SetString(KEY_LANG_PLAYER, lang);
			_curLanguage = lang;
			// This comes after _curLanguage is updated because GetFontByLanguage reads that field.
			curFont = GetFontByLanguage(_curLanguage);
			LoadLanguageFromFile();
		}
		
		public string GetText(string key)
		{
			if (key == null)
				return string.Empty;

			string val;
			// The key is lowercased to match how both loaders store keys.
			if ((_wordDict != null) && _wordDict.TryGetValue(key.ToLower(), out val))
			{
				return val;
			}
			if (key == defaultKey)
			{
				return string.Empty;
			}
			// Example: a missing "title" returns "Error Occurred (title)".
			return "Error Occurred (" + key + ")";
		}

		/// <summary>
		/// PlayerPrefs keys for the player's explicit choice and for the automatically detected
		/// code.
		/// </summary>
		public static string KEY_LANG_PLAYER = "localization.lang.player";
		public static string KEY_LANG_AUTO = "localization.lang.auto";
	}

}
