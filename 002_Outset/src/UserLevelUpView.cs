/*
 * Shows the level-up pop-up. Init reads the old level, the new level and a keep-open flag from its
 * options, plays the level-up sound and fills the labels with the new level and its ActorUpgrade
 * reward. Which buttons show depends on whether an ad is loaded and a fixed stage is won. All
 * buttons start non-interactive and are enabled when the visible button's DOTween animation
 * completes. UpLevelAD shows a video ad, passes the same reward amount to AdvertisingManager, then
 * shows the achievements pop-up and hides the ad button.
 */
using UnityEngine;

using FrameWork;
using Outset;

using DG.Tweening;


public class UserLevelUpView : WidgetBase
{
    [Header("----- Animation object -----")]
    public GameObject levelInfo;
    public GameObject detail;
    public GameObject label_continue;

    [Header("----- Level Up Info -----")]
    public Label lvToBig;
    public Label lvFrom;
    public Label lvTo;
	public Label lvToup;

    [Header("----- Attr Up Info -----")]
    public Label hpFrom;
    public Label hpTo;
    public Label spFrom;
    public Label spTo;
    public Label aideMaxLvFrom;
    public Label aideMaxLvTo;

    private int _lvFrom;
    private int _lvTo;
    private int _hpFrom;
    private int _hpTo;
    private int _spFrom;
    private int _spTo;

    bool _unNeedClose;
    public UnityEngine.UI.Text dimoReward;
    private float _showLevelInfoDelayTime = 0.8f;
    private float _showDetailDelayTime = 0.7f;
    private float _showContinueDelayTime = 0.2f;
    private System.Action _clickCallback;
    private bool _shouldShowDetail;
    private bool _shouldShowContinue;
    public UnityEngine.UI.Button btn;
    public UnityEngine.UI.Button changBtn;
    public UnityEngine.UI.Button ADbtN;
    public AchievementsPopPage achievementsPopPage;
    void Awake()
    {
        // The canvas renders to the camera that is main at awake time, at plane distance 50; a
        // camera switched later is not followed.
        this.transform.GetComponent<Canvas>().worldCamera = Camera.main;
        this.transform.GetComponent<Canvas>().planeDistance = 50;
    }

    public override void Init(params object[] options)
    {
		FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Level_Up);
        // options must be, in order, a boxed int old level, a boxed int new level and a boxed
        // bool; a missing or differently typed entry throws on the cast or unboxing.
        _lvFrom = (int)options[0];
        _lvTo = (int)options[1];
        _unNeedClose = (bool)options[2];

        btn.onClick.AddListener(()=>
        { 
            OnClickClose();
        });
        changBtn.onClick.AddListener(()=>
        { 
            OnClickClose();
        });

        RefreshData();
        RefreshUI();

        ADbtN.onClick.AddListener(UpLevelAD);
        // The buttons stay disabled until the tween callback set in RefreshUI turns them on, so
        // clicks during the intro animation do nothing.
        btn.interactable= false;
        ADbtN.interactable = false;
        changBtn.interactable = false;
    }

    public void SetClickCallback(System.Action callback)
    {
        _clickCallback = callback;
    }

    public void OnClicked()
    {
        Debug.Log("Clicked");
        if (_clickCallback != null)
        {
            _clickCallback();
        }

        // When Init received true as its third option, the click callback runs but the view stays
        // open.
        if(!_unNeedClose)
        {
            Object.Destroy(this.gameObject);
        }
    }

    public void OnClickClose()
    {
        Object.Destroy(this.gameObject);
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click);
    }

    #region -------------------------------私有方法-------------------------------------
    
    void RefreshData()
    {
        if (_lvFrom <= 0 || _lvTo <= 0) return;

        ActorLevel lvInfo = DAO<ActorLevel>.GetInfoWithCondition("ActorLevel", new object[] { "lv", _lvFrom });
        ActorLevel lvInfoNext = DAO<ActorLevel>.GetInfoWithCondition("ActorLevel", new object[] { "lv", _lvTo });
    }

    void RefreshUI()
    {
        lvTo.Text = _lvTo+"";
		dimoReward.text = DAO<ActorUpgrade>.GetById(_lvTo).reward.ToString();
		// Shows the level just below the new one; for a new level of 6 this label reads 5.
		lvToup.Text =( _lvTo-1) +"";
        // The ad button and btn appear only when both conditions hold; otherwise only changBtn is
        // shown.
        if (AdvertisingManager.Instance.IsLoadedAdvertisiment()&& StageManager.Instance.IsStageLevelWin(100104))
        {
            ADbtN.gameObject.SetActive(true);
            changBtn.gameObject.SetActive(false);
            btn.gameObject.SetActive(true);
            btn.GetComponent<DOTweenAnimation>().tween.OnComplete(() =>
            {
                btn.interactable = true;
                ADbtN.interactable = true;
                changBtn.interactable = true;
            });
        }
        else
        {
            ADbtN.gameObject.SetActive(false);
            btn.gameObject.SetActive(false);
            changBtn.gameObject.SetActive(true);
            changBtn.GetComponent<DOTweenAnimation>().tween.OnComplete(() =>
            {
                btn.interactable = true;
                ADbtN.interactable = true;
                changBtn.interactable = true;
            });
        }
    }


    #endregion

    public void PlayAudio()
    {
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Level_Up);
    }

    public void UpLevelAD()
    {
        Adunion4Unity.Instance.ShowVideoAd("29");      
        AdVedioCallBack.Instance.SetCallback(() =>
        {
            // The ad bonus reads the reward row for lvTo, the same row that dimoReward
            // displays.
            int Diamond = DAO<ActorUpgrade>.GetById(_lvTo).reward;
            AdvertisingManager.Instance.AutoVideoAdvertisiment(0, Diamond, AdvertisementType.LevelUpDouble, (AddMoney money) =>
            {
                // After the ad bonus, the achievements pop-up opens with 0 and the diamond count,
                // and the ad choice is withdrawn by leaving only changBtn visible.
                achievementsPopPage.gameObject.SetActive(true);
                achievementsPopPage.Init(0, Diamond);
                ADbtN.gameObject.SetActive(false);
                changBtn.gameObject.SetActive(true);
                btn.gameObject.SetActive(false);
            });
        }
        );
    }
}
