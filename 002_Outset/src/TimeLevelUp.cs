/*
 * Shows the remaining upgrade time of one weapon part as minutes and seconds, along with the gem
 * price to finish it early, and buys that speed-up. Reafash binds a PartUpgradeItem and chooses
 * between the countdown objects and the NowLeveup button. While the component is enabled,
 * UI_Upgrade_Time_Show events redraw it through TimeChang, but only when the event's item has the
 * same part id. BuyLevelUp compares the current gem cost with the player's diamonds and either
 * opens a store prompt or sends the upgrade request. Reafash has to run before any event or
 * purchase, because every other method reads partUpgradeItem.
 */
using System.Collections;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.UI;

  public class TimeLevelUp: MonoBehaviour 
  {
      /// <summary>
      /// Bound by Reafash and read by the event handler, the timer display and BuyLevelUp.
      /// </summary>
      private PartUpgradeItem partUpgradeItem;
      public Text TimeText;
      public Text DimText;
      public Button NowLeveup;

      /// <summary>
      /// Shown while time remains and hidden once the NowLeveup button takes over.
      /// </summary>
      public GameObject[] levelup;
      public Text LeveIpText;
      public Text LeveIpText2;
      private Coroutine c;
      /// <summary>
      /// Registration and removal are paired in OnEnable and OnDisable, so events only reach an
      /// active object.
      /// </summary>
      void OnEnable()
      {
          EventDispatcher.RegEvent(UIEventKeyDef.UI_Upgrade_Time_Show, RefreshTimeUI);
  
      }
  
      void OnDisable()
      {
          EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Upgrade_Time_Show, RefreshTimeUI);
      }
      
      
      /// <summary>
      /// options[0] must be a PartUpgradeItem, and events for parts with a different
      /// weaponPartInfo.id are ignored.
      /// </summary>
      object[] RefreshTimeUI(bool hasCallback, object[] options)
      {

          PartUpgradeItem item = (PartUpgradeItem)options[0];
          if (partUpgradeItem.weaponPartInfo.id == item.weaponPartInfo.id)
          {
              TimeChang(item.CureentTime());
          }
          return null;
      }
      
      
      /// <summary>
      /// Starts in the countdown state and switches to the button only when CureentTime() is zero
      /// or less. A positive time leaves TimeText to later TimeChang calls. Clicking the button
      /// hides this object.
      /// </summary>
      public void Reafash(PartUpgradeItem item)
      {
          for (int i = 0; i < levelup.Length; i++)
          {
              levelup[i].SetActive(true);
          }
            NowLeveup.gameObject.SetActive(false);
          partUpgradeItem = item;
          float timeValue = partUpgradeItem.CureentTime();
            
          
          
          if (timeValue > 0f)
          {
          }
          else
          {
              
              
              
              NowLeveup.gameObject.SetActive(true);
              for (int i = 0; i < levelup.Length; i++)
              {
                  levelup[i].SetActive(false);
              }

              NowLeveup.onClick.AddListener(() =>
              {
                this.gameObject.SetActive(false);
              });
          }
          // Both labels get the same "Weapon036" text, formatted with the part level.
          LeveIpText.text = string.Format(Localization.Instance.GetText("Weapon036"),item.weaponPartInfo.Level);
          LeveIpText2.text = string.Format(Localization.Instance.GetText("Weapon036"),item.weaponPartInfo.Level);

      }
      
      
      

      /// <summary>
      /// Each pass draws the remaining time, subtracts one second, refreshes the gem price and then
      /// waits one second.
      /// </summary>
      IEnumerator TImeChange(double Value)
      {
          double a = Value;
          
          while (true)
          {
              if (a>0)
              {
                  Debug.Log("eptime is zero!!!!!");
                  // For example, 125 seconds gives n1 = 2 and n2 = 5, which is shown as "02:05".
                  int n1 = (int)(a / 60);
                  int n2 = (int) (a % 60);
                  // Only single digits get a leading zero, so 6000 seconds shows as "100:00".
                  TimeText.text = n1.ToString().Length!=1? n1.ToString():"0"+n1;
                  TimeText.text += ":";
                  TimeText.text += n2.ToString().Length!=1? n2.ToString():"0"+n2;
              }
              // The value is clamped at zero after subtracting, and zero switches to the button
              // view.
              a--;
              if (a<0)
              {
                  a = 0;
              }
              
              
              if (a<=0)
              {
                  NowLeveup.gameObject.SetActive(true);
                  for (int i = 0; i < levelup.Length; i++)
                  {
                      levelup[i].SetActive(false);
                  }
                  

                      NowLeveup.onClick.AddListener(() =>
                  {
                      this.gameObject.SetActive(false);
                  });
                
                 
              }
              
              DimText.text = partUpgradeItem.CureentConsumGem().ToString();
              // The price turns red when it exceeds the player's diamonds, the same test
              // BuyLevelUp uses to refuse a purchase.
              if (partUpgradeItem.CureentConsumGem() > UserRoleManager.Instance.userRoleInfo.srvData.diamond)
              {
                  DimText.color = Color.red;
              }
              else
              {
                  DimText.color = Color.white;
              }
              yield return new WaitForSeconds(1);
              if (a < 0)
              {
                  
                  StopCoroutine(c);
              }
          }
      }

      /// <summary>
      /// Does one countdown step without waiting and is driven by each matching event. With 0.5, it
      /// shows "00:00", then 0.5 minus 1 is clamped to 0 and the button appears.
      /// </summary>
      void TimeChang(float timeValue)
      {
      double a = timeValue;
          if (a>0)
          {
              Debug.Log("eptime is zero!!!!!");
                       int n1 = (int)(a / 60);
                        int n2 = (int) (a % 60);
                        TimeText.text = n1.ToString().Length!=1? n1.ToString():"0"+n1;
                        TimeText.text += ":";
                        TimeText.text += n2.ToString().Length!=1? n2.ToString():"0"+n2;
          }
          a--;
          if (a<0)
          {
              a = 0;
          }
          
          
          // A time of one second or less on entry ends in the button view.
          if (a<=0)
          {

              
              
              
              
              NowLeveup.gameObject.SetActive(true);
              for (int i = 0; i < levelup.Length; i++)
              {
                  levelup[i].SetActive(false);
              }
              

                  NowLeveup.onClick.AddListener(() =>
              {
                  this.gameObject.SetActive(false);
              });
            
             
          }
          
          DimText.text = partUpgradeItem.CureentConsumGem().ToString();
          if (partUpgradeItem.CureentConsumGem() > UserRoleManager.Instance.userRoleInfo.srvData.diamond)
          {
              DimText.color = Color.red;
          }
          else
          {
              DimText.color = Color.white;
          }
          
      }
      
      
      
        public void BuyLevelUp()
        {
            
            
            
          
            // When diamonds are short, a one-button popup offers the store page and no request is
            // sent.
            if (partUpgradeItem.CureentConsumGem()>UserRoleManager.Instance.userRoleInfo.srvData.diamond)
            {
                SimplePopPage.Options options = new SimplePopPage.Options();
                options.style = SimplePopPage.Style.OneBtn;
                options.title = string.Empty;

                options.content = Localization.Instance.GetText("Equip010");
                
                options.tipMBtn = Localization.Instance.GetText("Equip014");

                options.actionMBtn = () =>
                {
                    PageManager.Instance.GoPage("StorePageLS", 1);
                };
                
                HudManager.Instance.PopSimplePopView(options);
                
                return;
            }
            
            
            // The wait view covers the request and is hidden in the response callback.
            HudManager.Instance.PopWaitView(null);
            WeaponData wd = StorageManager.Instance.GetWeaponData(partUpgradeItem.weaponPartInfo.weapon_id);
            var param = new Dictionary<string, string>();

            // The weapon id comes from StorageManager's record for the part's weapon_id, and
            // NeedJewel sends the same cost that was checked above.
            param.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            param.Add("id", wd.props.id.ToString());
            param.Add("part", partUpgradeItem.weaponPartInfo.type.ToString());
            param.Add("CostType", 3.ToString());
            param.Add("NeedJewel", partUpgradeItem.CureentConsumGem().ToString());


            WeaponComponentUpgradeService.Instance.WeaponComponentUpgrade(param, (data) =>
            {
                
               
                SDK.SniperSDKMgr.GetInstance().gaManager.UpgradeFaster(partUpgradeItem.weaponPartInfo.id.ToString());
                HudManager.Instance.HideWaitViewFull();
                
                
                
                // Needs a WeaponPartInfoPage above this object in the hierarchy so it can refresh
                // the level display.
                GetComponentInParent<WeaponPartInfoPage>().LevelIpReafashInfo();

                this.gameObject.SetActive(false);

            });
        }
  }
