/*
 * Drives a settings popup: it loads saved touch sensitivity, music, sound-effect and language
 * choices into its widgets and writes user changes back to PlayerPrefs, LocalDataManager and
 * GlobalMiscData. Start runs RefreshUI with IsValueChange held false, then each toggle handler
 * flips a stored 0/1 flag and applies it to the audio managers. While enabled, the page listens
 * for player module status changes, login notifications and language changes, and redraws the
 * parts they affect. Other handlers switch language by index, open the server page, and hand
 * login, cloud save, cloud load and purchase restore to the SDK and cloud save services.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingPage : PopPageBase
    {
        /// <summary>
        /// Cleared to an empty string on every RefreshUI.
        /// </summary>
        public Label _lbServer;
        public OptionWidget _opSp;                      //特效开关
        public OptionWidget _opMusic;                   //背景音乐开关
        public UnityEngine.UI.Slider _sensitivit;       //滑动灵敏度
        public Button _btnConnectFB;                    //链接FB按钮
        public Label _fbBtnText;                        //链接FB文本
        public Label _lbFBTitle;                        //FB昵称
        public Label _lbFBTitleInvalid;                 //FB无效昵称文本 
        public Image _imgNation;                        //国家图片

        public Text sensitivittext;
        public Toggle UI_Music;                         //音乐开关
        public Toggle UI_YinXiao;                       //UI音效开关
        /// <summary>
        /// Set to false by RefreshUI; being static, its value is shared by every instance of the
        /// page.
        /// </summary>
        private static bool IsFirst = true;             //是否为第一次进入
        /// <summary>
        /// While false, ChangeYinXiao and OnClickMusic return without touching saved settings;
        /// Start keeps it false while it assigns toggles and runs RefreshUI, then sets it true.
        /// </summary>
        private bool IsValueChange = false;             //背景音乐是否开始调用
        /// <summary>
        /// Static and only read by Start, which copies it into UI_YinXiao just before RefreshUI's
        /// RefreshSound overwrites that toggle from the saved sound state.
        /// </summary>
        private static bool IsUIYinXiao = true;         //UI音效是否打开
        public GameObject _LangugeObj;                  //语言窗口
        /// <summary>
        /// Each entry needs a Text on child 0 and a marker object on child 1; the list index is the
        /// language index used by ChangeLanguge and Localization.Language_int.
        /// </summary>
        public List<GameObject> _yuyan;                 //语言种类
        public Sprite[] _btnicon;                       //箭头Icon
        public Color[] _btncolor;                       //箭头color
        /// <summary>
        /// TextClose resets every arrow to _btnicon[0] and _btncolor[0], so both arrays need at
        /// least one entry.
        /// </summary>
        public Image[] _btn;                            //箭头
        public GameObject DownObj;                      // 下载按钮
        public Button LoginBtn;
        public Button ADD;
        public Button SUB;
        /// <summary>
        /// Put on LoginBtn's Image while offline, and cleared again when online but logged out.
        /// </summary>
        public Material material;
        /// <summary>
        /// _color is the text color of unselected language entries; _CurColor marks the current
        /// one.
        /// </summary>
        public Color _color;
        public Color _CurColor;
        public GameObject yinsi;
        public Text SginText;
        /// <summary>
        /// RefreshLogin shows SginBtn when offline or logged out and DownObj when logged in, never
        /// both.
        /// </summary>
        public GameObject SginBtn;
        private void Awake()
        {
            base.OnAwake();
        }

        protected override void OnDestroy()
        {
        }

        private void OnEnable()
        {
            // Every registration here is undone in OnDisable, so these handlers only run while the
            // page is active.
            EventDispatcher.RegEvent(DataEventDef.Data_PlayerModuleStatus_Change, OnStateDataChanged);
            EventDispatcher.RegEvent(UIEventKeyDef.UI_Setting_Login, RefreshLoginEvent);
            Outset.Localization.Instance.ChangeLanguageCallBack += RefreshUI;
            // The lambda ignores its argument because OnSensitivitChange reads _sensitivit itself;
            // it also runs when AddValue, DeleValue or RefreshUI assign a different value in code.
            _sensitivit.onValueChanged.AddListener((f) =>
            {
                OnSensitivitChange();
            });
        }

        private void OnDisable()
        {
            EventDispatcher.UnRegEvent(DataEventDef.Data_PlayerModuleStatus_Change, OnStateDataChanged);
            EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Setting_Login, RefreshLoginEvent);
            Outset.Localization.Instance.ChangeLanguageCallBack -= RefreshUI;
            // RemoveAllListeners drops the runtime lambda added in OnEnable, which could not be
            // removed by reference; listeners set in the Inspector are not affected.
            _sensitivit.onValueChanged.RemoveAllListeners();
        }

        private object[] OnStateDataChanged(bool hasCallback, params object[] options)
        {
            // options[0] must be a boxed int, otherwise the cast throws; only status id 5, the one
            // RefreshEp reads, triggers a redraw.
            int state = (int)options[0];
            if (state == 5)
            {
                RefreshEp();
            }
            return null;
        }

        private object[] RefreshLoginEvent(bool hasCallback, params object[] options)
        {
            RefreshLogin();
            return null;
        }

        void Start()
        {
            IsValueChange = false;
            UI_YinXiao.isOn = IsUIYinXiao;
            RefreshUI();
            IsValueChange = true;
        }

        public void ChangeYinXiao()
        {
            if (!IsValueChange)
                return;
            // The saved flag is flipped from its stored value (1 becomes 0, anything else becomes
            // 1), while the audio manager follows UI_YinXiao.isOn.
            int SoundState = FrameWork.Singleton<LocalDataManager>.Instance.GetSettingSoundState();
            FrameWork.Singleton<LocalDataManager>.Instance.SaveSettingSound(SoundState == 1 ? 0 : 1);
            FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled = UI_YinXiao.isOn;
        }
        protected override void OnExit()
        {
            base.OnExit();
        }

        public void OnClickLogout()
        {

        }

        public void OnSensitivitChange()
        {
            // The value goes to GlobalMiscData for live use and to PlayerPrefs under the key
            // RefreshUI reads back.
            GlobalMiscData.Instance.Sensitivity = _sensitivit.value;
            PlayerPrefs.SetFloat("_sensitivit.value", _sensitivit.value);
            // Converts the value to a whole percent of the slider range; for example, with a range
            // of 0 to 0.03, a value of 0.02 gives 0.6667, then 66.67, floored to 66 and shown as
            // 66%.
            float sensValue = (_sensitivit.value - _sensitivit.minValue) / (_sensitivit.maxValue - _sensitivit.minValue);
            sensValue = Mathf.Floor(sensValue * 100);
            sensitivittext.text = sensValue.ToString() + "%";
            // Both buttons are re-enabled first so a middle value undoes an earlier limit; at 1%
            // or below SUB is switched off, at 99% or above ADD is.
            ADD.enabled = true;
            SUB.enabled = true;
            if (sensValue <= 1f)
            {
                ADD.enabled = true;
                SUB.enabled = false;
            }
            if (sensValue >= 99f)
            {
                ADD.enabled = false;
                SUB.enabled = true;
            }
        }

        //增加Value
        public void AddValue()
        {
            // Steps by 0.0003 and clamps at 0.03; a changed value raises onValueChanged, so
            // OnSensitivitChange updates the label and buttons.
            _sensitivit.value += 0.0003f;
            if (_sensitivit.value > 0.03)
            {
                _sensitivit.value = 0.03f;
            }
            GlobalMiscData.Instance.Sensitivity = _sensitivit.value;
            PlayerPrefs.SetFloat("_sensitivit.value", _sensitivit.value);
            FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click, true);
        }
        //减小Value
        public void DeleValue()
        {
            _sensitivit.value -= 0.0003f;
            if (_sensitivit.value < 0)
            {
                _sensitivit.value = 0f;
            }
            GlobalMiscData.Instance.Sensitivity = _sensitivit.value;
            PlayerPrefs.SetFloat("_sensitivit.value", _sensitivit.value);
            FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click, true);
        }

        public void OnClickSwitchServer()
        {
            FrameWork.Singleton<PageManager>.Instance.GoPage("EnterPage", true);
        }

        public void OnClickMusic()
        {
            if (!IsValueChange)
                return;
            // MusicState is the value before the flip, so 1 means music was on and is now being
            // turned off.
            int MusicState = FrameWork.Singleton<LocalDataManager>.Instance.GetSettingMusicState();
            FrameWork.Singleton<LocalDataManager>.Instance.SaveSettingMusic(MusicState == 1 ? 0 : 1);

            if (MusicState == 1)
            {
                FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
                if (PVELevelManager.Instance != null)
                    PVELevelManager.Instance.StopBgMusic();
            }
            else
            {
                // Outside a level (no PVEUIManager) the menu track Bg_Game starts with 1.0f;
                // inside one, PVELevelManager's failed-music track is played instead.
                if (PVEUIManager.Instance == null)
                {
                    FrameWork.Singleton<UIAudioManager>.Instance.PlayBgMusic(UIAudioDefs.Bg_Game, 1.0f);
                }
                else
                {
                    PVELevelManager.Instance.PlayFailedMusic();
                }
            }
            // Re-reads the saved flag so _opMusic and UI_Music match the new state.
            RefreshMusic();
        }

        public void OnClickMovie()
        {
            // Plays gameStart.mp4 full screen on black; any input cancels it, and the video fills
            // the screen while keeping its aspect ratio.
            Handheld.PlayFullScreenMovie("gameStart.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
        }

        public void OnClickAbout()
        {
        }

        public void OnClickClose()
        {
            // Unity names instantiated objects with a "(Clone)" suffix, so this detects the page
            // sitting inside a spawned PausePage; there it is only deactivated instead of going
            // through Close.
            if (transform.parent.name == "PausePage(Clone)")
            {
                this.gameObject.SetActive(false);
            }
            else
            {
                Close();
            }
        }
        private void RefreshUI()
        {
            _lbServer.Text = string.Empty;
            IsFirst = false;
            // GetFloat returns 0 when the key is absent, so 0 counts as no saved value and 0.02 is
            // used; a sensitivity saved as exactly 0 by DeleValue is treated the same way.
            if (PlayerPrefs.GetFloat("_sensitivit.value", 0f) != 0f)
            {
                _sensitivit.value = PlayerPrefs.GetFloat("_sensitivit.value", 0f);
            }
            else
            {
                _sensitivit.value = 0.02f;
            }
            GlobalMiscData.Instance.Sensitivity = _sensitivit.value;
            // Same percent formula as OnSensitivitChange, repeated so the label is right even when
            // the assignment above left the slider value unchanged and raised no event.
            float sensValue = (_sensitivit.value - _sensitivit.minValue) / (_sensitivit.maxValue - _sensitivit.minValue);
            sensValue = Mathf.Floor(sensValue * 100);
            sensitivittext.text = sensValue.ToString() + "%";

            Dictionary<string, string> languageInfo = Outset.Localization.Instance.GetLanguagesInfo(Outset.Localization.Instance.CurLanguage);
            if (languageInfo != null)
            {
            }
            RefreshEp();
            RefreshMusic();
            RefreshSound();
            RefreshLogin();
            // Highlights the current language entry, so Language_int must be a valid index into
            // _yuyan; other entries are only reset in ChangeLanguge.
            if (_yuyan.Count > 0)
            {
                _yuyan[Outset.Localization.Instance.Language_int].transform.GetChild(0).GetComponent<Text>().color = _CurColor;
                _yuyan[Outset.Localization.Instance.Language_int].transform.GetChild(1).gameObject.SetActive(true);
            }
        }

        private void RefreshEp()
        {
            // Defaults to on when the player has no status 5 record; otherwise on only when int1
            // equals 1.
            bool state = true;
            PlayerModuleStatus afinfo = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(5);
            if (afinfo != null)
                state = afinfo.int1 == 1 ? true : false;
            _opSp.SetState(state);
        }

        private void RefreshMusic()
        {
            int state = FrameWork.Singleton<LocalDataManager>.Instance.GetSettingMusicState();
            _opMusic.SetState(state == 1 ? true : false);
            if (state == 1)
            {
                UI_Music.isOn = true;
            }
            else
            {
                UI_Music.isOn = false;
            }
        }

        private void RefreshSound()
        {
            int SoundState = FrameWork.Singleton<LocalDataManager>.Instance.GetSettingSoundState();
            if (SoundState == 1)
            {
                UI_YinXiao.isOn = true;
                FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled = true;
            }
            else
            {
                UI_YinXiao.isOn = false;
                FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled = false;
            }
        }

        void RefreshLogin()
        {
            // Login widgets are only updated outside a level; with a PVEUIManager present they
            // keep their current state.
            if (PVEUIManager.Instance == null)
            {
                // Offline: LoginBtn is disabled and given the material, and the method returns
                // before checking the SDK login state.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    DownObj.SetActive(false);
                    SginBtn.SetActive(true);
                    LoginBtn.enabled = false;
                    LoginBtn.GetComponent<Image>().material = material;
                    return;
                }
                // Logged in: shows DownObj and the player level on SginText, leaving LoginBtn's
                // enabled state and material as they were.
                if (SDK.SniperSDKMgr.GetInstance().IsLogin)
                {
                    DownObj.SetActive(true);
                    SginBtn.SetActive(false);
                    SginText.text = "Lv." + FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.lv;
                }
                else
                {
                    // Online but logged out: re-enables LoginBtn and clears the material set while
                    // offline.
                    LoginBtn.enabled = true;
                    LoginBtn.GetComponent<Image>().material = null;
                    DownObj.SetActive(false);
                    SginBtn.SetActive(true);
                }
            }
        }

        public void OpenLangurege()
        {
            if (_LangugeObj.activeSelf)
            {
                _LangugeObj.SetActive(false);
            }
            else
            {
                _LangugeObj.SetActive(true);
            }
        }
        public void TextClose()
        {
            // Resets every arrow to the first icon and color before hiding the language panel.
            for (int i = 0; i < _btn.Length; i++)
            {
                _btn[i].sprite = _btnicon[0];
                _btn[i].color = _btncolor[0];
            }
            _LangugeObj.SetActive(false);
        }
        public void ChangeLanguge(int _int)
        {
            // Clears every entry to _color and hides its marker, then highlights only the chosen
            // one, so _int must be below _yuyan.Count or this throws.
            for (int i = 0; i < _yuyan.Count; i++)
            {
                _yuyan[i].transform.GetChild(0).GetComponent<Text>().color = _color;
                _yuyan[i].transform.GetChild(1).gameObject.SetActive(false);
            }
            _yuyan[_int].transform.GetChild(0).GetComponent<Text>().color = _CurColor;
            _yuyan[_int].transform.GetChild(1).gameObject.SetActive(true);
            // The index is stored in Localization.Language_int, which RefreshUI reads, and in
            // PlayerPrefs under ChangeLanguage.
            Outset.Localization.Instance.Language_int = _int;
            string language = string.Empty;
            PlayerPrefs.SetInt("ChangeLanguage", _int);
            // Maps indexes 0 to 8 to content names for Localization.ChangeLanguage, in the same
            // order as the _yuyan entries; any other index is stored but loads no language.
            switch (_int)
            {
                case 0:
                    language = "content_en";
                    Outset.Localization.Instance.ChangeLanguage(language);
                    break;
                case 1:
                    language = "content_ch_s";
                    Outset.Localization.Instance.ChangeLanguage(language);
                    break;
                case 2:
                    language = "content_ch_t";
                    Outset.Localization.Instance.ChangeLanguage(language);
                    break;
                case 3:
                    language = "content_fr";
                    Outset.Localization.Instance.ChangeLanguage(language);
                    break;
                case 4:
                    language = "content_de";
                    Outset.Localization.Instance.ChangeLanguage(language);
                    break;
                case 5:
                    language = "content_jp";
                    Outset.Localization.Instance.ChangeLanguage(language);
                    break;
                case 6:
                    language = "content_es";
                    Outset.Localization.Instance.ChangeLanguage(language);
                    break;
                case 7:
                    language = "content_pt";
                    Outset.Localization.Instance.ChangeLanguage(language);
                    break;

                case 8:
                    language = "content_be";
                    Outset.Localization.Instance.ChangeLanguage(language);
                    break;
            }
        }
        public void GotoEmail()
        {
            // Invoke finds the target by its name string after 0.5 seconds, so renaming
            // PlayGotoEmailAio requires updating this string.
            Invoke("PlayGotoEmailAio", 0.5f);
        }
        void PlayGotoEmailAio()
        {
        }
        public void RecommendGame()
        {
            // Same delayed by-name call as GotoEmail, here aimed at PlayOpenAPPMarketAio.
            Invoke("PlayOpenAPPMarketAio", 0.5f);
        }
        void PlayOpenAPPMarketAio()
        {
        }
        public void PopYinsi()
        {
        }
        public void CloseYinsi()
        {
            yinsi.SetActive(false);
        }
        public void Login()
        {
            CloudSaveService.Instance.Login();
        }


        void LoadData()
        {
            // Starts the cloud data load and then the billing SDK download, in that order;
            // SyncData is the public entry point for both.
            CloudSaveService.Instance.LoadDate();
            SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Download();
        }
        public void SyncData()
        {
            LoadData();
        }
        public void Restore()
        {
            // Purchase restore goes straight to the Google billing SDK held by SniperSDKMgr.
            SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Restore();
        }

        public void SaveData()
        {
            // Shows a two-button popup; only the first callback saves to the cloud and calls
            // HideWaitViewDelay(30), the second does nothing, and the strings and flag pass to
            // PopTwoBtnCustom as given.
            FrameWork.Singleton<HudManager>.Instance.PopTwoBtnCustom(delegate
            {
                CloudSaveService.Instance.ManualSaveDate();
                FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelay(30);
            }, delegate { }, "warn001", "set022", "energy4", "Equip014", true);
        }
    }
