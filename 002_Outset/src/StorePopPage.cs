/*
 * Loads the Recharge table on Init, keeps the first record for each id, and sorts records by type.
 * Type 1 records become gold cells under COIN and type 2 records become diamond cells under Domin.
 * Show then picks which container is visible. While the page is enabled, three dispatcher events
 * switch between those containers or open the purchase popup; OnDisable removes the same handlers
 * so they do not fire after the page is hidden.
 */
using System.Collections.Generic;
using Outset;
using UnityEngine;

public class StorePopPage : PopPageBase
{
    public GameObject COIN;
    public GameObject Domin;
    public GameObject _goldcell;
    public GameObject _dimondcell;
    /// <summary>
    /// Keyed by Recharge id and refilled on every Init.
    /// </summary>
    Dictionary<int, Recharge> _Recharge = new Dictionary<int, Recharge>();
    public void GoVip()
    {
    }
    void OnEnable()
    {
        EventDispatcher.RegEvent("StorePageLS_PlayJewel", PlayJewel);
        EventDispatcher.RegEvent("StorePageLS_PlayCoin", PlayCoin);
        EventDispatcher.RegEvent("StorePageLS_OpenPopPage", OpenPopPage);
    }
    void OnDisable()
    {
        EventDispatcher.UnRegEvent("StorePageLS_PlayJewel", PlayJewel);
        EventDispatcher.UnRegEvent("StorePageLS_PlayCoin", PlayCoin);
        EventDispatcher.UnRegEvent("StorePageLS_OpenPopPage", OpenPopPage);
    }
    public override void Init(params object[] options)
    {
        base.Init(options);
        _Recharge.Clear();

        List<Recharge> temp = DAO<Recharge>.GetAllInfos("Recharge");
        for (int i = 0; i < temp.Count; i++)
        {
            // When two records share an id, the first one read wins and the later one is dropped.
            if (!_Recharge.ContainsKey(temp[i].id))
            {
                _Recharge.Add(temp[i].id, temp[i]);
            }
        }
        List<Recharge> coin = new List<Recharge>();
        List<Recharge> dimon = new List<Recharge>();
        List<Recharge> Gift = new List<Recharge>();
        foreach (var item in _Recharge)
        {
            // Type 1 is coin and type 2 is diamond. Type 3 goes to the gift list only when
            // promotion is non-zero; other types are ignored.
            if (item.Value.type == 1)
            {
                coin.Add(item.Value);
            }
            else if (item.Value.type == 2)
            {
                dimon.Add(item.Value);
            }
            else if (item.Value.type == 3)
            {
                if (item.Value.promotion != 0)
                {
                    Gift.Add(item.Value);
                }
            }
        }

        for (int i = 0; i < coin.Count; i++)
        {
            GameObject storecell = GameObject.Instantiate(_goldcell);
            storecell.transform.SetParent(COIN.transform);
            // The scale and position are reset after SetParent so each cell sits at its
            // container's origin at unit scale, whatever the prefab's own transform was.
            storecell.transform.localScale = new Vector3(1, 1, 1);
            storecell.transform.localPosition = Vector3.zero;
            storecell.GetComponent<StoreItemCell>().Init(coin[i]);
        }
        for (int i = 0; i < dimon.Count; i++)
        {
            GameObject storecell = GameObject.Instantiate(_dimondcell);
            storecell.transform.SetParent(Domin.transform);
            storecell.transform.localScale = new Vector3(1, 1, 1);
            storecell.transform.localPosition = Vector3.zero;
            storecell.GetComponent<StoreItemCell>().Init(dimon[i]);
        }
        // options[0] must be a boxed int or the cast throws; with no options the diamond container
        // is shown.
        if (options.Length > 0)
        {
            Show((int)options[0]);
        }
        else
        {
            Show(1);
        }
        // The store's tabs (boxes, gifts, daily sale, card draws) fill their lists as it opens.
        foreach (WidgetBase tab in GetComponentsInChildren<WidgetBase>())
            if (tab.transform.parent == transform) tab.Init();
    }
    public void AddItem(Dictionary<int, Recharge> dic)
    {
        List<Recharge> coin = new List<Recharge>();
        List<Recharge> dimon = new List<Recharge>();
        foreach (var item in dic)
        {
            if (item.Value.type == 1)
            {
                coin.Add(item.Value);
            }
            else if (item.Value.type == 2)
            {
                dimon.Add(item.Value);
            }
        }
    }
    /// <summary>
    /// 1 turns on the Domin (diamond) container, 3 hides both, any other value turns on COIN.
    /// </summary>
    public void Show(int k)
    {
        if (k == 1)
        {
            COIN.gameObject.SetActive(false);
            Domin.gameObject.SetActive(true);
        }
        else if (k == 3)
        {
            COIN.gameObject.SetActive(false);
            Domin.gameObject.SetActive(false);
        }
        else
        {
            COIN.gameObject.SetActive(true);
            Domin.gameObject.SetActive(false);
        }
    }
    object[] PlayJewel(bool hasCallback, object[] options)
    {
        // Both handlers ignore their arguments and return null. The jewel event shows the diamond
        // container, and the coin event passes 0, which falls to the COIN branch of Show.
        Show(1);
        return null;
    }
    object[] PlayCoin(bool hasCallback, object[] options)
    {
        Show(0);
        return null;
    }

    public void PlayAudio()
    {
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click);
    }
    public override void Close()
    {
        // When hosted by the lose page, the store is only deactivated instead of being closed
        // through PopPageBase.
        if (transform.parent.name == "LosePage(Clone)")
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            base.Close();
        }
    }
    object[] OpenPopPage(bool hasCallback, object[] options)
    {
        // options[0] must be a Recharge. A second element is read as the bool flag only when
        // exactly two are passed; otherwise the flag stays false.
        var re = (Recharge)options[0];
        var sign = false;
        if (options.Length == 2)
        {
            sign = (bool)options[1];
        }
        PageManager.Instance.PopPage("NewAchievementsPopPage", re, sign);
        return null;
    }
}
