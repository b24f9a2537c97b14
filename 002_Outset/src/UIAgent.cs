using UnityEngine;
using Outset;

/// <summary>
/// Battle HUD of one pawn: a panel (name, hit-point bar, hit marks) made from panelPrefab on the
/// battle canvas and kept over the pawn's uiPoint on screen.
/// </summary>
public class UIAgent : MonoBehaviour
{
    public GameObject panelPrefab;
    public Transform uiPoint;
    public bool HideHP;

    protected Pawn _owner;
    protected Transform _canvasTransform;
    protected RectTransform _panelRT;
    protected UserNameAndTitle _name;
    protected BotPanel _botPanel;
    protected Camera _worldCamera;
    protected Camera _uiCamera;
    protected ProgressBar _progressBar;

    public RoundIndicator RoundIndicator { get; private set; }

    public Transform CanvasTransfrom
    {
        get { return _canvasTransform; }
        set { _canvasTransform = value; }
    }

    public virtual void Init(Pawn owner)
    {
        _owner = owner;
        _worldCamera = PVECameraController.Instance.Core;
        _uiCamera = PVECameraController.Instance.UICamera;
        if (_panelRT == null)
        {
            GameObject go = (GameObject)GameObject.Instantiate(panelPrefab);
            go.transform.SetParent(_canvasTransform, false);
            go.transform.localScale = Vector3.one;
            _name = go.GetComponent<UserNameAndTitle>();
            _botPanel = go.GetComponent<BotPanel>();
            _panelRT = go.GetComponent<RectTransform>();
            _panelRT.SetAsFirstSibling();
            TryToGetProgressBar(go);
        }
        HidePanel();
    }

    public virtual void Update()
    {
        UpdateWidgetPos();
        if (_owner != null && _progressBar != null)
        {
            _progressBar.SetProgress(_owner.HpPercent);
        }
    }

    /// <summary>
    /// Maps uiPoint from the world camera to the UI camera; the panel moves only while shown.
    /// </summary>
    public void UpdateWidgetPos()
    {
        if (_worldCamera && _uiCamera && _panelRT != null && _panelRT.gameObject.activeSelf)
        {
            Vector3 pos = _worldCamera.WorldToViewportPoint(uiPoint.position);
            _panelRT.position = _uiCamera.ViewportToWorldPoint(pos);
        }
    }

    /// <summary>
    /// hideAll hides the whole panel; otherwise only the hit-point bar goes.
    /// </summary>
    public virtual void HidePanel(bool hideAll = false)
    {
        if (_progressBar != null)
        {
            _progressBar.gameObject.SetActive(false);
        }
        if (hideAll && _panelRT != null)
        {
            _panelRT.gameObject.SetActive(false);
        }
    }

    public virtual void ShowPanel()
    {
        if (!_owner.IsAlived || HideHP)
        {
            return;
        }
        _panelRT.gameObject.SetActive(true);
        ShowProgressBar();
    }

    public void dieHidePanel(bool hideAll)
    {
        HidePanel(hideAll);
    }

    public void SetPanelEnable(bool enable)
    {
        _panelRT.gameObject.SetActive(enable);
    }

    protected virtual void ShowProgressBar()
    {
        if (_progressBar != null)
        {
            _progressBar.gameObject.SetActive(true);
            _progressBar.SetProgress(_owner.HpPercent);
        }
    }

    /// <summary>
    /// The hit-point bar is the panel's child "HP".
    /// </summary>
    protected void TryToGetProgressBar(GameObject go)
    {
        Transform hp = go.transform.Find("HP");
        if (hp != null)
        {
            _progressBar = hp.GetComponent<ProgressBar>();
        }
    }

    public virtual void UpdateBreakProgress(float p)
    {
    }

    public virtual void GetBossProperty(int BossStrikeTypeID)
    {
    }

    public virtual float BossHPText(float HP)
    {
        return HP;
    }

    public void SetBotName(string name, int level, string title)
    {
        if (_name != null)
        {
            _name.SetName(name, title);
        }
    }

    public void SetBotIcon(string icon)
    {
        if (_botPanel != null)
        {
            _botPanel.SetIcon(icon);
        }
    }

    /// <summary>
    /// The countdown ring of a timed bot is the panel's child "RoundIndicator", hidden until
    /// ShowRoundIndicator.
    /// </summary>
    public void InitRoundIndicator()
    {
        RoundIndicator = _panelRT.Find("RoundIndicator").GetComponent<RoundIndicator>();
        RoundIndicator.gameObject.SetActive(false);
    }

    public void ShowRoundIndicator()
    {
        RoundIndicator.gameObject.SetActive(true);
    }

    public void ShowShootHead()
    {
        ShowMark("HeadShot");
    }

    /// <summary>
    /// Kill mark by hit part: 0 head, 1 limb, 2 chest.
    /// </summary>
    public void ShowShootUi(int type)
    {
        ShowMark("ShootUi" + type);
    }

    public void ShowWarning()
    {
        ShowMark("Warning");
    }

    private void ShowMark(string child)
    {
        Transform mark = _panelRT.Find(child);
        if (mark != null)
        {
            mark.gameObject.SetActive(false);
            mark.gameObject.SetActive(true);
        }
    }
}
