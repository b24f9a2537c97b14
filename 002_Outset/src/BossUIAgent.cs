/*
 * Adds a boss weak-point panel, created once in Start under the shared canvas. Each frame the
 * panel is moved over a world anchor, alongside the base panel's own positioning. ShowLockPanel
 * and HideLockPanel toggle the panel once it exists.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
/// <summary>
/// BOSS UI管理器
/// </summary>
public class BossUIAgent : UIAgent
{
    public GameObject bossWeakPointPanlPrefab;
    public Transform boss_uiPointTransform;
    private RectTransform BOSS_panelRT;
    private BossUIPanel bossUP;

    void Start()
    {
        InitHPProgress();
        HideLockPanel();

    }
    private void InitHPProgress()
    {
        if (BOSS_panelRT == null)
        {
            //处理资源加入Pool管理
            GameObject go = (GameObject)GameObject.Instantiate(bossWeakPointPanlPrefab);
            go.transform.SetParent(_canvasTransform, false);
            go.transform.localScale = new Vector3(1, 1, 1);
            bossUP = go.GetComponent<BossUIPanel>();
            BOSS_panelRT = go.GetComponent<RectTransform>();
            BOSS_panelRT.SetAsFirstSibling();
            bossUpdateWidgetPos();
        }
    }
    public void Update()
    {
        // In PVP games, the killer title is re-shown every frame when the owner's AI agent is the
        // client player.
        if(GlobalMiscData.Instance.isPVPGame()&&(ActionController)_owner!=null&& ((ActionController)_owner)._aiAgent.IsClientPlayer)
        {
            _name.ShowKillerTitle();
        }
        bossUpdateWidgetPos();
        UpdateWidgetPos();
    }

    public void bossUpdateWidgetPos()
    {
        if (_worldCamera)
        {
            // The anchor goes world to viewport through the world camera, then viewport to world
            // through the UI camera; nothing moves without a world camera or while the panel is
            // inactive.
            Vector3 pos = _worldCamera.WorldToViewportPoint(boss_uiPointTransform.transform.position);
            Vector3 temp = _uiCamera.ViewportToWorldPoint(pos);
            if (BOSS_panelRT != null && BOSS_panelRT.gameObject.activeSelf)
            {
                BOSS_panelRT.position = temp;
            }
        }
    }


    public void HideLockPanel()
    {
        if (bossUP != null)
            bossUP.HidePanel();
    }

    public void ShowLockPanel()
    {
        if (bossUP != null)
            bossUP.ShowPanel();
    }
}
