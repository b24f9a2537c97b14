/*
 * A role page whose refresh runs on Start and again whenever UI_MRP_Refresh is dispatched. The
 * handler is registered in Awake and removed in OnDestroy, so it goes away together with the page.
 */
using UnityEngine;
using Outset;

using UnityEngine.UI;

public class MainRolePage : PageBase
{
    public Label userNickName;
    public Image lvFullBg;
    public Button HelmetButton;
    public Button BackButton;

    public GridLayoutGroup buttonGroup;

    void Awake()
    {
        // Lets PageBase do its own wake-up work before the event subscription.
        base.OnAwake();
        EventDispatcher.RegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    object[] OnRefresh(bool hasCallback, object[] options)
    {
        Refresh();
        return null;
    }

    void Start()
    {
        Refresh();
    }

    void Refresh()
    {
    }
}
