/*
 * Keeps the player's ATM module record (pms) in step with the server and drives the ATM object
 * from it. int1 holds the tier, int2 the stored gem balance, and int3 the last-login value at
 * which the page was last auto-shown. InitAtmData should run before the other members that use
 * atm. AtmAward adds a stage's gems and writes the new balance back, and AutoPopATM shows the page
 * once per login while the balance is full. BuyATM starts a payment; its callback credits the
 * stored balance as diamonds, zeroes it and advances the tier.
 */
using System;
using FrameWork;
using System.Collections.Generic;
using UnityEngine;
using Outset;
using LitJson;
public class ATMManager : Singleton<ATMManager> {
    /// <summary>
    /// Built only by InitAtmData; ATMisMax, AutoPopATM, AtmAward and BuyATM all read it.
    /// </summary>
    private ATM atm;
    public PlayerModuleStatus pms;

    public AtmType _AtmType
    {
        // Read live from pms.int1, so it follows whichever record pms was last refreshed to.
        get { return (AtmType)pms.int1; }
    }

    public ATM ATM
    {
        get { return atm; }
    }

    public bool Init() {
        return true;
    }

    public void InitAtmData()
    {
        this.pms = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.Atm);
        // A missing record or tier 0 asks the server for a record at tier 1. Int_2 is sent as 0 in
        // both branches, because the else branch is only reached when int1 is 0.
        if (this.pms == null || this.pms.int1 ==0)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            param.Add("type", Constant.Atm.ToString());
            param.Add("Int_1", "1");
            if (pms == null)
            {
                param.Add("Int_2", 0.ToString());
            }
            else
            {
                param.Add("Int_2", pms.int1.ToString());
            }
            
            module_state.Instance.UpdateModule_State(param
            , delegate (JsonData date)
            {
                pms = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.Atm);
            }
            , null
            , null);
        }
        // The ATM is built from pms as it is at this point. The delegate above reassigns pms only
        // when UpdateModule_State invokes it.
        this.atm = new ATM((int)pms.int2);
        this.atm.CaculateAtmLevel((AtmType)pms.int1);

    }

    public int GetAtmValue()
    {
        int i = 0;
        // Returns the stored balance, or 0 when no module record exists.
        pms = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.Atm);
        if (pms != null)
            i = pms.int2;
        return i;
    }

    public void AutoPopATM()
    {
        pms = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.Atm);
        T_Player t_player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", UserRoleManager.Instance.userRoleInfo.srvData.id });
        // The page pops only when the stored balance has reached the cap and int3 differs from the
        // player's last login. Writing Last_login into Int_3 blocks further pops until that value
        // changes; for example, int3 7 with Last_login 7 shows nothing.
        if (pms.int2 >= atm.CurrentMax && pms.int3!=t_player.Last_login)
        {
            PageManager.Instance.PopPage("ATMPage");
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            param.Add("type", Constant.Atm.ToString());
            param.Add("Int_1", pms.int1.ToString());
            param.Add("Int_2", pms.int2.ToString());
            param.Add("Int_3", t_player.Last_login.ToString());
            module_state.Instance.UpdateModule_State(param
                , delegate (JsonData date) { }
                , null
                , null);
        }
    }

    public bool ATMisMax()
    {
        pms = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.Atm);
        // Compares the server-side balance, not atm.gem, against the cap.
        if (pms.int2 >= atm.CurrentMax)
            return true;
        return false;
    }

    public void PopATM()
    {
        PageManager.Instance.PopPage("ATMPage");
    }

    public bool IsEffect()
    {
        return false;
    }

    public void AtmAward(StageLevel sl,Action CallBack)
    {
        int chapterId = StageManager.Instance.GetNewestChapterUnLocked();
        Chapter chapter = DAO<Chapter>.GetById(chapterId);

        // CaculateAtmGem updates atm.gem in place and returns the clamped total, which is sent as
        // the new Int_2. The tier and int3 are resent unchanged.
        int nowgem = atm.CaculateAtmGem(sl);

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        param.Add("type", Constant.Atm.ToString());
        param.Add("Int_1", ((int)_AtmType).ToString());
        param.Add("Int_2", nowgem.ToString());
        param.Add("Int_3", pms.int3.ToString());
        // CallBack runs only inside the update delegate, after the write is handled.
        module_state.Instance.UpdateModule_State(param
            , delegate (JsonData date) {
                if (CallBack != null)
                    CallBack();
            }
        , null
        , null);
    }

    public void BuyATM(Action callback)
    {
        Debug.Log("ATMManager(BuyATM)");
        // The purchase uses the current tier's SKU. The registered callback ignores its string
        // argument and credits the server-side balance pms.int2 as diamonds.
        Adunion4Unity.Instance.Pay(0, this.atm.SKU);
        AdPayCallback.Instance.SetCallback((string str) =>
        {
            AddAward(pms.int2, delegate
            {
                this.atm.gem = 0;
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
                param.Add("type", Constant.Atm.ToString());
                // Moves the tier up by one, stopping at Fifth: Third becomes Fourth, while Fifth
                // stays Fifth.
                if (_AtmType== AtmType.Fifth)
                {
                    param.Add("Int_1", ((int)_AtmType).ToString());
                }
                else
                {
                    param.Add("Int_1", ((int)(_AtmType + 1)).ToString());
                }

                param.Add("Int_2", 0.ToString());
                param.Add("Int_3", 0.ToString());
                module_state.Instance.UpdateModule_State(param
                    , delegate (JsonData date) {
                        // Reloads pms after the write, so the ATM's cap and SKU are recomputed for
                        // the new tier before callback runs.
                        pms = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.Atm);
                        atm.CaculateAtmLevel((AtmType)pms.int1);
                        if (callback != null)
                            callback();
                    }
                    , null
                    , null);

            });
        });
    }

    public Sprite GetATMLevelSprite(AtmType atmType)
    {
        Sprite sprite = ResUtil.ATMSprite(atmType.ToString());
        return sprite;
    }
    /// <summary>
    /// Adds diam to the player's money row, then passes a sync message of the form
    /// {"sync":{"update":[{"tbl":…,"data":row}]},"ec":0} to DataManager.handleData. callback runs
    /// in its success delegate.
    /// </summary>
    private void AddAward(int diam,Action callback)
    {
        JsonData jsonData = new JsonData();
        T_Player t_Player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", UserRoleManager.Instance.userRoleInfo.srvData.id });
        int ed = diam;
        T_PlayerMoney playerMoney = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money , new object[] { "player_id", UserRoleManager.Instance.userRoleInfo.srvData.id });
        playerMoney.Diamond = playerMoney.Diamond + ed;
        JsonData jd = new JsonData();
        jd = this.getDiamondInfoSyncMap(playerMoney.ToString());
        jsonData["sync"] = jd;
        jsonData["ec"] = (JsonData)0;
        DataManager.Instance.handleData(jsonData, true, false, delegate (JsonData succ) {
            callback();
        }, null);
    }

    /// <summary>
    /// Wraps one table row string as the single entry of an "update" array under the money table's
    /// name.
    /// </summary>
    private JsonData getDiamondInfoSyncMap(string pme)
    {
        JsonData jsonData = new JsonData();
        JsonData jsonData2 = new JsonData();
        JsonData jsonData3 = new JsonData();
        jsonData3["tbl"] = (JsonData)Constant.tbl_player_money;
        jsonData3["data"] = ((object)pme).ToString();
        jsonData2.Add(jsonData3);
        jsonData["update"] = jsonData2;
        return jsonData;
    }
}
