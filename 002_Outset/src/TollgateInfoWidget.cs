/*
 * A stage-level entry widget. Init loads the StageLevel row for the given id, works out the
 * matching Stage id from that number, and passes the chapter, level, stage name and icon to
 * RefreshData. RefreshData shows the lock overlay, the chapter text, the level text and colour,
 * and the background map. It checks the lock using the id stored by Init, so Init has to run
 * first.
 */
using UnityEngine;
using Outset;
using UnityEngine.UI;

public delegate void TollgateInfoWidgetClick(int instance, int chapter);
public class TollgateInfoWidget : MonoBehaviour
{
    public Text _tollgetTxt;
    public Text _typeTxt;
    public Text _typeTxt1;
    public Image _bgImg;
    public Image _lock;
    int _tollgateId;
    /// <summary>
    /// Stored here but not invoked anywhere in this class.
    /// </summary>
    TollgateInfoWidgetClick _callback;
    StageLevel _stagelv;

    void Awake()
    {

    }

    public void Init(int tollgateId, TollgateInfoWidgetClick callback)
    {
        _tollgateId = tollgateId;
        _callback = callback;
        _stagelv = DAO<StageLevel>.GetInfoWithCondition("StageLevel", "id", _tollgateId);

        int stageID = 0;

        // The id is split in decimal. For example, 3012005 gives instance 301, remainder 2005 and
        // level 5, so stageID becomes 301005.
        int instanceId = _tollgateId / 10000;
        int chapterId = _tollgateId % 10000;
        int level = chapterId % 1000;
        stageID = instanceId * 1000 + level;

        Stage st = DAO<Stage>.GetInfoWithCondition("Stage", "id", stageID);
        // The chapter and level come from the StageLevel row, not from the digits split above.
        // Those digits only locate the Stage row.
        RefreshData(_stagelv.chapter_id, _stagelv.level, st.name, st.icon);
    }

    public void RefreshData(int chapterId, int level, string name, string strBgPath)
    {
        if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelLocked(_tollgateId) == false)
        {
            _lock.gameObject.SetActive(false);
        }
        else
        {
            _lock.gameObject.SetActive(true);
        }
        // The localization key's text works as a format string with the chapter number in {0}.
        _tollgetTxt.text = string.Format(Localization.Instance.GetText("p011"), chapterId);

        _typeTxt1.text = Localization.Instance.GetText(name);
        _typeTxt.text = StageManager.Instance.GetStageLevelText(level);
        _typeTxt.color = StageManager.Instance.GetStageLevelColor(level);
        _bgImg.overrideSprite = StageManager.Instance.GetStageMapWithIconNameAtOutSet(strBgPath);
    }
}
