/*
 * Drives one daily-task tile, switching it between a selected look (highlight shown, white icon,
 * no material, scale 1.1) and an idle look (highlight hidden, black icon, the assigned material,
 * scale 0.7). Clicking the tile broadcasts close and click events, then starts the target-range
 * weapon download if that weapon is missing. While the download runs, the fight button is disabled
 * and the download button is shown, until DownloadEnd. Each frame, Update refreshes the countdown
 * label and the download progress bar.
 */
using FrameWork;
using FrameWork.HotUpdate;
using UnityEngine;
using UnityEngine.UI;

///界面 每日任务
public class DaliyTaskModelCtrl : MonoBehaviour
{
    public Material material;
    public Text TimeValue;
    public GameObject Xuanzhong;
    public Image BG;
    private UpdateTime updateTime;
    public Color IconWhite;
    public Color IconBlack;

    public Image Icon;

    public Button fightBtn;
    public Button downloadBtn;
    public Slider curSlider;
    public Text curProgress;

    MultiDownloader downloader;

    private void OnEnable()
    {
        // While the tile is enabled, other UI can return it to its idle look by sending this
        // event.
        EventDispatcher.RegEvent("DaliyTaskModelCtrl_CloseClick", CloseClick);
    }

    private void OnDisable()
    {
        EventDispatcher.UnRegEvent("DaliyTaskModelCtrl_CloseClick", CloseClick);

        // Disabling also restores the idle look, so the tile reappears unselected.
        CloseDaliyTask();
    }

    private void Start()
    {
        CloseDaliyTask();
    }

    private void Update()
    {
        // The countdown is re-read while it is shown, and also while no countdown is known, so a
        // new one is picked up after the label was cleared.
        if (TimeValue.text != string.Empty || updateTime == null)
        {
            updateTime = Singleton<StageManager>.Instance.GetTargetRangeTime();
            if (updateTime != null)
            {
                TimeValue.text = StaticVoidCtrl.ConvertTime(updateTime.GetOverTime());
            }
            else
            {
                TimeValue.text = string.Empty;
            }
        }

        // Progress is polled each frame until the downloader reports that every file is complete.
        // TotalProgress is a 0–1 fraction, so 0.4567 sets the slider to 0.4567 and the label to
        // 45.67%. A value of zero clears the label instead of showing 0.00%.
        if (downloader != null && downloader.isAllDownloadComplete == false)
        {
            if (downloader.TotalProgress != 0)
            {
                curSlider.value = downloader.TotalProgress;
                curProgress.text = (downloader.TotalProgress * 100).ToString("f2") + "%";
            }
            else
            {
                curSlider.value = 0;
                curProgress.text = string.Empty;
            }
        }
    }

    public void ClickDaliyTask()
    {
        Xuanzhong.SetActive(true);

        Icon.color = IconWhite;

        BG.material = null;

        // Selected tiles are drawn at 1.1 scale, idle ones at 0.7 by CloseDaliyTask.
        transform.localScale = Vector3.one * 1.1f;

        EventDispatcher.SendEvent("MSClicked_CloseClick");

        EventDispatcher.SendEvent("SurvivalModePage_ClickDaliyTaskEvent");

        WeaponData weaponData = WeaponData.GetTargetRangeWeaponData();

        // Only a weapon that is not downloaded yet starts a download. The completion callback is
        // registered before StartWeaponDown is called, and the returned downloader is kept for
        // Update to poll.
        if (!weaponData.IsWeaponDownloaded())
        {
            weaponData.RegistrationDownLoadComplete(DownloadEnd);
            downloader = weaponData.StartWeaponDown();
            fightBtn.interactable = false;
            downloadBtn.gameObject.SetActive(true);
        }
    }

    private void DownloadEnd(string obj)
    {
        // After a download, the fight button is re-enabled only when no countdown is known or the
        // countdown has completed; otherwise it stays disabled.
        if (updateTime == null || updateTime.timeState == TimeState.Complete)
        {
            fightBtn.interactable = true;
        }

        downloadBtn.gameObject.SetActive(false);
    }

    private void Downloading(string obj)
    {
        if (float.Parse(obj) != 0)
        {
            curSlider.value = float.Parse(obj);
            curProgress.text = (float.Parse(obj) * 100).ToString("f2") + "%";
        }
        else
        {
            curSlider.value = 0;
            curProgress.text = string.Empty;
        }
    }

    public void CloseDaliyTask()
    {
        Xuanzhong.SetActive(false);

        BG.material = material;

        Icon.color = IconBlack;

        transform.localScale = Vector3.one * 0.7f;
    }

    /// <summary>
    /// Matches the EventDispatcher handler signature and returns null because no result is passed
    /// back.
    /// </summary>
    private object[] CloseClick(bool b, params object[] obj)
    {
        CloseDaliyTask();
        return null;
    }
}
