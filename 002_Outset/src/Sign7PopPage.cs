/*
 * Runs the seven-day sign-in popup. It decides whether the player may sign in today, lays out the
 * reward slots for the current week, and sends the claim. The last sign-in date and running count
 * are kept in player module status type 100: Write sends them to the server, and Read turns them
 * into a "year/month/day/count" string. Status type 1 packs a day of year and a claim count into
 * int3. RefreshUI runs from Init and again after each claim, once TimeToJson has stored today's
 * date with the count raised by one.
 */
using System.Collections.Generic;
using FrameWork;
using LitJson;
using Outset;
using SDK;
using UnityEngine;
using UnityEngine.UI;

public class Sign7PopPage : PopPageBase
{
    /// <summary>
    /// Reward slots, filled by index from the week's rows of list in RefreshUI and AwardShow.
    /// </summary>
    public Sign7ItemWidget[] _sign7items;
    public Label _lbTime;
    public Label _lbRemark;
    public Button _btnOk;
    public Button _btnClose;
    /// <summary>
    /// Hidden while a sign-in is open, shown once today's sign-in is done.
    /// </summary>
    public GameObject obj;
    /// <summary>
    /// Its starting text is kept by TimeCtrl as a prefix, and the countdown is appended after it.
    /// </summary>
    public Text TimeText;
    /// <summary>
    /// Per-day highlight objects. RefreshUI shows only the entry at index TodayNum and hides every
    /// other entry.
    /// </summary>
    public GameObject[] SevenDay;
    private Sign7Mode signMode = Sign7Mode.cliam;
    /// <summary>
    /// Rows of the NewbieSignAward table, cut down in RefreshUI to one week's ids. AwardShow reuses
    /// the same cut list.
    /// </summary>
    List<NewbieSignAward> list = new List<NewbieSignAward>();
    public Button btn;
    public Material blackorwhite;
    /// <summary>
    /// The row whose id OnClickOk sends as "day". It is set in RefreshUI to the row at index
    /// IsQianDaoOnce.
    /// </summary>
    private NewbieSignAward _award;
    public Image FK;
    /// <summary>
    /// Set when Init gets any options at all. OnClickClose then calls FirstLogin before closing.
    /// </summary>
    private bool IsPopLibao = false;
    public RectTransform content;
    public Text[] Daytext;
    public GameObject[] _Lights;
    /// <summary>
    /// True when the stored sign-in date is before the current date in RefreshUI's test, meaning
    /// today's sign-in is still open.
    /// </summary>
    bool IsQianDao = false;
    /// <summary>
    /// Seconds left until the next midnight, lowered by one each second in TimeCtrl.
    /// </summary>
    private double time;
    public override void Init(params object[] options)
    {
        base.Init(options);

        if (options.Length > 0)
        {
            IsPopLibao = true;
        }
        else
        {
            IsPopLibao = false;
        }

        // Storing the epoch date with count 0 means RefreshUI's comparison sees a later current
        // year, so a new player can sign in at once.
        if (Read() == null)
        {
            Write(new System.DateTime(1970, 1, 1), 0);
        }

        RefreshUI();
        
        
    }
   

    /// <summary>
    /// Opens WeaponSystemPage, then closes this popup.
    /// </summary>
    public void GoShop()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("WeaponSystemPage");

        Close();
    }
    /// <summary>
    /// Stores the current date from PushgitManager together with the stored count plus one.
    /// </summary>
    public void TimeToJson()
    {

        System.DateTime dt = FrameWork.Singleton<PushgitManager>.Instance._dateTime;
        string daytime = dt.ToString("yyyy") + "/" + dt.ToString("MM") + "/" + dt.ToString("dd");
        int daynum = 0;
        string temp = Read();
        if (temp != null)
        {
            string[] substr = temp.Split('/');
            // Field 3 of Read's string is the count. For example "y/m/d/2" gives 2, which is
            // written back as 3.
            int num = System.Convert.ToInt32(substr[3]);
            daynum = num;
        }
        daynum++;

        Write(dt, daynum);
    }
    private void RefreshUI()
    {
        // Stops any countdown from an earlier call, because one may be started again below.
        StopCoroutine("TimeCtrl");
        string time = Sign7PopPage.Read();
        if (time != null)
        {
            string[] substr = time.Split('/');
            System.DateTime currentDateTime = FrameWork.Singleton<PushgitManager>.Instance._dateTime;

            int currentyear = System.Convert.ToInt32(currentDateTime.ToString("yyyy"));
            int currentmonth = System.Convert.ToInt32(currentDateTime.ToString("MM"));
            int currentday = System.Convert.ToInt32(currentDateTime.ToString("dd"));


            int ago = System.Convert.ToInt32(substr[0]);
            int agomonth = System.Convert.ToInt32(substr[1]);
            int agoday = System.Convert.ToInt32(substr[2]);

            // Each date part is compared on its own. If any current part is larger, the sign-in is
            // open. For example, stored day 5 and current day 6 in the same month and year gives
            // true.
            if ((currentyear - ago) > 0 || (currentmonth - agomonth) > 0 || (currentday - agoday) > 0)
            {
                IsQianDao = true;
                obj.SetActive(false);

            }
            else
            {
                IsQianDao = false;
                obj.SetActive(true);
            }

        }
        if (IsQianDao == false)
        {
            TimeText.enabled = true;
            System.DateTime currentDateTime = FrameWork.Singleton<PushgitManager>.Instance._dateTime;
            System.DateTime nextday = currentDateTime.AddDays(1);
            // Formatting with the short date pattern and parsing back drops the time of day, so
            // nextday becomes the next midnight. At 18:30 this gives 19800 seconds.
            string time_add = nextday.ToString("d");
            nextday = System.DateTime.Parse(time_add);
            System.TimeSpan dift = new System.TimeSpan(nextday.Ticks - currentDateTime.Ticks);
            this.time = dift.TotalSeconds;
            StartCoroutine("TimeCtrl"); 
            btn.GetComponent<Image>().material = blackorwhite;
        }
        else
        {
            btn.GetComponent<Image>().material = null;
            TimeText.enabled = false;
        }
        // The claim button can be used only while a sign-in is open, and it is greyed with
        // blackorwhite otherwise.
        btn.interactable = IsQianDao;
        FK.gameObject.SetActive(IsQianDao);
        list = DAO<NewbieSignAward>.GetInfosWithSqlPrepare("select * from NewbieSignAward");
        PlayerModuleStatus halt_date1 = UserRoleManager.Instance.GetPlayerModuleStatus(100);
        // int4 of status 100 is the count that Write stores as Int_4.
        int day = halt_date1.int4;
        int random = halt_date1.int7;
        // int7 of status 100 chooses the sprite: bg when it is 2 or more, bg2 otherwise.
        if (random >= 2)
        {
            Light.sprite = bg;
        }
          else
        {
           
            Light.sprite = bg2;
        }

        // Once today's sign-in is done, the stored count already includes today, so it is lowered
        // by one before the week math below.
        if (IsQianDao == false)
        {
            day -= 1;
        }
        int TodayNum = 0;//签到到的第几天
        int num = 0;
        PlayerModuleStatus maxm = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(1);
        int days = day;
        // Counts of 7 or more are folded back. For example, 14 while open becomes 14 - 7 = 7, 14
        // after signing becomes 14 + 1 - 7 = 8, and 10 stays 10.
        if (days >= 7)
        {
            int len = 0;
            if (IsQianDao==false&&days % 7 == 0)
            {
                len = 1;
            }
            days = days + len - (days / 7 - 1) * 7;
            if (days == 0)
                days = 7;
        }
        // When the folded count is a nonzero multiple of 7, a type 1 record is sent with Int_3 set
        // to 8000 and the other ints set to 0. Its callback does nothing.
        if (((days % 7 == 0) && days != 0))
        {
            Dictionary<string, string> reqeustServerDict = new Dictionary<string, string>();
            reqeustServerDict.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            reqeustServerDict.Add("type", "1");
            reqeustServerDict.Add("Int_1","0");
            reqeustServerDict.Add("Int_2", "0");
            reqeustServerDict.Add("Int_3", "8000");
            reqeustServerDict.Add("Int_4", "0");
            reqeustServerDict.Add("Int_5", "0");
            reqeustServerDict.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(reqeustServerDict, (date) =>
            {

            });
        }

            if (maxm != null)
        {
            // int3 packs day of year times 100 plus the claim count. For example, 4503 gives num
            // 45 and TodayNum 3.
            num = maxm.int3 / 100;
            TodayNum = maxm.int3 % 100;
        }
        // Index of the week's reward that today's claim maps to: TodayNum while open, TodayNum - 1
        // once signed.
        int IsQianDaoOnce = 0;
        if (IsQianDao)
        {
            IsQianDaoOnce = TodayNum;

        }
        else
        {

            IsQianDaoOnce = TodayNum - 1;
        }
        int rencenttime = 0;
        if (IsQianDao) { rencenttime = 0; }
        else
        {
            rencenttime = 1;
        }
        // IsQianDaoOnce + rencenttime equals TodayNum in both cases, so the shown slot is index
        // TodayNum. Child 1 is shown while open and child 2 once signed. With TodayNum 2, the
        // third slot shows.
        for (int i = 0; i < SevenDay.Length; i++)
        {
            if (i == IsQianDaoOnce + rencenttime)
            {
                if (IsQianDao)
                {
                    SevenDay[i].transform.GetChild(1).gameObject.SetActive(true);
                    SevenDay[i].transform.GetChild(2).gameObject.SetActive(false);
                }
                else{
                    SevenDay[i].transform.GetChild(1).gameObject.SetActive(false);
                    SevenDay[i].transform.GetChild(2).gameObject.SetActive(true);
                }
                SevenDay[i].SetActive(true);
                _Lights[i].SetActive(true);
            }
            else
            {
                
                SevenDay[i].SetActive(false);
                _Lights[i].SetActive(false);
            }
        }

        // The week number picks the id block. For example, day 9 gives Round 1, which keeps ids 8
        // to 14. Round 3 and above keep every id above 21.
        int Round = day / 7;
        switch (Round)
        {
            case 0:
                list.RemoveAll(p => p.id > 7);
                break;
            case 1:
                list.RemoveAll(p => (p.id <= 7 || p.id > 14));
                break;
            case 2:
                list.RemoveAll(p => (p.id <= 14 || p.id > 21));
                break;
            case 3:
                list.RemoveAll(p => p.id <= 21);
                break;
            default:
                list.RemoveAll(p => p.id <= 21);
                break;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            NewbieSignAward award = list[i];
            if (i < _sign7items.Length)
            {
                bool isGet = false;
                // isGet is true when the row lists any item beyond the first. Only item1 is passed
                // to the slot.
                if (award.item2_id != 0 || award.item3_id != 0 || award.item4_id != 0 || award.item5_id != 0 || award.item6_id != 0)
                {
                    isGet = true;
                }
                _sign7items[i].gameObject.SetActive(true);
                // Slots before TodayNum get true. With TodayNum 3, slots 0 to 2 get true.
                _sign7items[i].Init(award.item1_id, award.item1_rev_id, award.item1_num, i < TodayNum ? true : false, isGet);
                if (i == IsQianDaoOnce)
                {
                    _award = award;
                }
            }
            else
            {
                _sign7items[i].gameObject.SetActive(false);
            }
        }
        System.DateTime begin = TimeUtil.GetServerTS(UserRoleManager.Instance.userRoleInfo.srvData.create_time);

        // The creation time is cut to midnight before adding seven days. Both ends are then shown
        // in local time.
        begin = new System.DateTime(begin.Year, begin.Month, begin.Day, 0, 0, 0);
        System.DateTime end = begin.AddDays(7);
        begin = begin.ToLocalTime();
        end = end.ToLocalTime();
        _lbTime.Text = string.Format("{0} {1} - {2}", Outset.Localization.Instance.GetText("sign009"), begin.ToString("MM/dd/yyyy"), end.ToString("MM/dd/yyyy"));
        for (int j = 0; j < Daytext.Length; j++)
        {
            // The "sign3" text is a format string that receives the 1-based day number.
            Daytext[j].text = string.Format(Outset.Localization.Instance.GetText("sign3"), j + 1);
        }
        // Skipped if no list row matched IsQianDaoOnce, because _award stays null.
        if (_award != null)
        {
            SniperSDKMgr.GetInstance().gaManager.Sign7Day(_award.id);
        }

    }
    /// <summary>
    /// Sends a type 100 status with the date parts as Int_1 to Int_3 and daynum as Int_4. Int_5 and
    /// Int_6 carry the current int5 and int6, or 0 when there is no record. The callback is empty.
    /// </summary>
    public static void Write(System.DateTime dt, int daynum)
    {
        PlayerModuleStatus m = UserRoleManager.Instance.GetPlayerModuleStatus(100);
        int last = 0;
 
       
            int endRandom = 0;
            if (m != null)
            {
                last = m.int6;
                endRandom = m.int5;
            }

       

            Dictionary<string, string> reqeustServerDict = new Dictionary<string, string>();
        reqeustServerDict.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        reqeustServerDict.Add("type", "100");
        reqeustServerDict.Add("Int_1", dt.ToString("yyyy"));
        reqeustServerDict.Add("Int_2", dt.ToString("MM"));
        reqeustServerDict.Add("Int_3", dt.ToString("dd"));
        reqeustServerDict.Add("Int_4", daynum.ToString());

        reqeustServerDict.Add("Int_5", endRandom.ToString());
        reqeustServerDict.Add("Int_6", last.ToString());
        
        module_state.Instance.UpdateModule_State(reqeustServerDict, (date) =>
        {

        });
    }
    /// <summary>
    /// Returns "int1/int2/int3/int4" of status 100. If the record is missing, it first writes the
    /// epoch date with count 0.
    /// </summary>
    public static string Read()
    {
        var playerStatus = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(Constant.tbl_player_module_status, new object[] { "player_id", UserRoleManager.Instance.userRoleInfo.srvData.id, "type",100 });

        if (playerStatus == null)
        {
            // When the local table has no type 100 row for this player, the PlayerPrefs key is
            // cleared and a default record is written.
            PlayerPrefs.DeleteKey("FirseWin100103");
   
            Write(new System.DateTime(1970, 1, 1), 0);
            
        }
        var playerModule = UserRoleManager.Instance.GetPlayerModuleStatus(100);
 


        if (playerModule==null)
        {
            Sign7PopPage.Write(new System.DateTime(1970, 1, 1), 0);
            // The status is read again after the write, so the dereference below sees the new
            // record.
            playerModule = UserRoleManager.Instance.GetPlayerModuleStatus(100);
        }

        // Year, month, day and count follow the Int_1 to Int_4 order used by Write. TimeToJson and
        // RefreshUI split this string on '/'.
        return playerModule.int1.ToString() + '/' + playerModule.int2.ToString() + '/' + playerModule.int3.ToString() + '/' + playerModule.int4.ToString();
    }
    /// <summary>
    /// Waits 0.3 seconds of real time, then resets the mask to opaque black and hides it.
    /// </summary>
    System.Collections.IEnumerator HideMask(Image mask)
    {
        yield return new UnityEngine.WaitForSecondsRealtime(0.3f);
        mask.color = new Color(0, 0, 0, 1);
        mask.gameObject.SetActive(false);
    }
    public void OnClickOk()
    {
        // The mask is shown fully transparent for 0.3 seconds through HideMask.
        Image mask = GameObject.Find("MainUIRoot").transform.Find("mask").GetComponent<Image>();
        if (mask != null)
        {
            mask.color = new Color(0, 0, 0, 0);
            mask.gameObject.SetActive(true);
            StartCoroutine(HideMask(mask));

        }

        if (IsQianDao == true)
        {
            Dictionary<string, string> reqeustServerDict = new Dictionary<string, string>();
            reqeustServerDict.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            reqeustServerDict.Add("day", _award.id.ToString());
            // TimeToJson runs before RefreshUI so that the refresh sees today's stored date.
            // AwardShow then pops the claimed reward.
            NewBieSignAwardService.Instance.newBieSignAward(reqeustServerDict, (data) =>
            {
                TimeToJson();
                RefreshUI();
                AwardShow();
                EventDispatcher.SendEvent("OnRefreshAchievementRed");
            });
            // These lines run right after the request is sent, without waiting for its reply.
            EventDispatcher.SendEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI);

            FK.gameObject.SetActive(false);
            // The claim of the row with id 7 is also reported through Sign7DayMax.
            if (_award.id == 7)
            {
                SniperSDKMgr.GetInstance().gaManager.Sign7DayMax(_award.id);
            }
        }
        else
        {
            // When today's sign-in is already done, a one-button notice is shown, and its button
            // closes this popup.
            SimplePopPage.Options option = new SimplePopPage.Options
            {
                style = SimplePopPage.Style.OneBtn,
                title = string.Empty,
                content = Outset.Localization.Instance.GetText("sign2"),
                tipMBtn = Outset.Localization.Instance.GetText("Equip014"),
                actionMBtn = () =>
                {
                    OnClickClose();
                }
            };
            FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
        }
    }

    /// <summary>
    /// Refills the slots from the cut list using the claim count in status 1's int3 % 100. It then
    /// pops the award page for the newest claimed slot.
    /// </summary>
    private void AwardShow()
    {
        int day = 0;
        int currday = 0;
        int cDay = FrameWork.Singleton<PushgitManager>.Instance._dateTime.DayOfYear;
        PlayerModuleStatus pms = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(1);
        if (pms != null)
        {
            currday = pms.int3 / 100;
            day = pms.int3 % 100;
        
        }

        for (int i = 0; i < list.Count; i++)
        {
            NewbieSignAward award = list[i];
            if (i < _sign7items.Length)
            {
                bool isGet = false;
                if (award.item2_id != 0 || award.item3_id != 0 || award.item4_id != 0 || award.item5_id != 0 || award.item6_id != 0)
                {
                    isGet = true;
                }
                _sign7items[i].gameObject.SetActive(true);
                _sign7items[i].Init(award.item1_id, award.item1_rev_id, award.item1_num, i < day ? true : false,isGet);

                // day - 1 is the newest claimed slot. For example, day 3 pops the row at index 2.
                if (i == day - 1)
                {
                    FrameWork.Singleton<PageManager>.Instance.PopPage("ActivityAwardShowPage", award);
                }
            }
            else
            {
                _sign7items[i].gameObject.SetActive(false);
            }
        }
    }
    void OnEnable()
    {
        // Lets another page close this popup through the "Sign7PopPage_ClosePage" event. OnDestroy
        // removes this handler.
        EventDispatcher.RegEvent("Sign7PopPage_ClosePage", ClosePage);
    }

    /// <summary>
    /// Asks the main page to refresh and calls FirstLogin when Init got options, then closes.
    /// </summary>
    public void OnClickClose()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI);
        if (IsPopLibao == true)
        {
            FrameWork.Singleton<PushgitManager>.Instance.FirstLogin();
        }
        this.Close();
        
    }
    void OnDestroy()
    {

        EventDispatcher.UnRegEvent("Sign7PopPage_ClosePage", ClosePage);

    }

    /// <summary>
    /// The event handler closes the page and returns null.
    /// </summary>
    private object[] ClosePage(bool hasCallback, object[] options)
    {
        OnClickClose();
        Debug.Log("  private object[] ClosePage(bool hasCallback, object[] options)");
        return null;
    }
    /// <summary>
    /// True within eight days of the creation day, unless status 1 shows today's day of year as
    /// already signed.
    /// </summary>
    public static bool CanPop()
    {
        System.DateTime created = TimeUtil.GetServerTS(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.create_time);
        // The window runs from midnight UTC of the creation day to eight days later, and both ends
        // count as inside.
        created = new System.DateTime(created.Year, created.Month, created.Day, 0, 0, 0, System.DateTimeKind.Utc);
        System.DateTime end = created.AddDays(8);
        System.DateTime now = TimeUtil.GetUtcTimeNow();
        if (now >= created && now <= end)
        {
            int day = 0;
            int currday = 0;
            PlayerModuleStatus pms = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(1);
            if (pms != null)
            {
                currday = pms.int3 / 100;
                day = pms.int3 % 100;
                
            }
            
            int cDay = FrameWork.Singleton<PushgitManager>.Instance._dateTime.DayOfYear;
            // currday matches the current day of year once today's claim is stored, so the popup
            // is not offered again that day.
            if (currday == cDay)
                return false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the opposite of CanPop's window test: true before the creation day or more than
    /// eight days after it.
    /// </summary>
    public static bool deadline()
    {
        System.DateTime created = TimeUtil.GetServerTS(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.create_time);
        created = new System.DateTime(created.Year, created.Month, created.Day, 0, 0, 0, System.DateTimeKind.Utc);
        System.DateTime end = created.AddDays(8);
        System.DateTime now = TimeUtil.GetUtcTimeNow();
        if (now >= created && now <= end)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Runs until RefreshUI stops it. Each second it lowers time and rewrites TimeText as the
    /// prefix plus the remaining hours, minutes and seconds.
    /// </summary>
    System.Collections.IEnumerator TimeCtrl()
    {
        string temp = TimeText.text;
        while (true)
        {
            yield return new WaitForSeconds(1);
            time--;
            TimeText.text = temp;
            // Convert.ToInt32 rounds the seconds. For example, 3725 is shown as "01: 02: 05", and
            // 125 is shown as "00:02: 05".
            System.TimeSpan ts2 = new System.TimeSpan(0, 0, System.Convert.ToInt32(time));
            string strtime = string.Empty; ;
            if (ts2.Hours > 0)
            {
                string hour = ts2.Hours.ToString().Length == 1 ? "0" + ts2.Hours.ToString() : ts2.Hours.ToString();
                string min = ts2.Minutes.ToString().Length == 1 ? "0" + ts2.Minutes.ToString() : ts2.Minutes.ToString();
                string sec = ts2.Seconds.ToString().Length == 1 ? "0" + ts2.Seconds.ToString() : ts2.Seconds.ToString();
                strtime = hour + ": " + min + ": " + sec;
            }
            if (ts2.Hours == 0 && ts2.Minutes > 0)
            {
                string min = ts2.Minutes.ToString().Length == 1 ? "0" + ts2.Minutes.ToString() : ts2.Minutes.ToString();
                string sec = ts2.Seconds.ToString().Length == 1 ? "0" + ts2.Seconds.ToString() : ts2.Seconds.ToString();
                strtime = "00" + ":" + min + ": " + sec;

            }
            if (ts2.Hours == 0 && ts2.Minutes == 0)
            {

                string sec = ts2.Seconds.ToString().Length == 1 ? "0" + ts2.Seconds.ToString() : ts2.Seconds.ToString();
                strtime = "00" + ":" + "00" + ": " + sec;
            }
            TimeText.text += strtime;

        }
    }


    /// <summary>
    /// bg is used when status 100's int7 is 2 or more, and bg2 otherwise.
    /// </summary>
    public Sprite bg;
    public Sprite bg2;
    public Image Light;
    public GameObject Guangshipei;
}
