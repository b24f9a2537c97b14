/*
 * Holds GameAnalytics design event names and four ways of sending them, all of which end in
 * DirectSendEvent and the GA SDK held by SniperSDKMgr. Three of the helpers keep a per-device
 * value in PlayerPrefs whose key is the event name itself. RecordSendEvent stores a sent flag,
 * CalculateSendEvent a running total and SingleSendEvent a count. A name with a stage or item id
 * appended therefore has its own flag, total or count, apart from the bare name. Nothing here
 * resets that stored state.
 */
using UnityEngine;

namespace SDK
{
    /// <summary>
    /// GameAnalytics design event names and the ways of sending them. Callers append stage, sku or
    /// item ids to a name.
    /// </summary>
    public static class GAEventKey
    {
        public const string APUse = "APUse";
        public const string BPUse = "BPUse";
        public const string MedkitUse = "MedkitUse";
        public const string InvinciblekitUse = "InvinciblekitUse";
        public const string InvincibleUse = "InvincibleUse";
        public const string HoldBreathUse = "HoldBreathUse";
        public const string AverageEndTime = "AverageEndTime";
        public const string ConsumeGold = "ConsumeGold";
        public const string ConsumeGem = "ConsumeGem";
        public const string ConsumeCoin = "ConsumeCoin";
        public const string FirstConsumeCoin = "FirstConsumeCoin";
        public const string UseUpEp = "UseUpEp";
        public const string PurchaseCoinNum = "PurchaseCoinNum";
        public const string PurchaseCoinCount = "PurchaseCoinCount";
        public const string PurchaseCoinClickCount = "PurchaseCoinClickCount";
        public const string RewardStartCount = "RewardStartCount";
        public const string RewardWinCount = "RewardWinCount";
        public const string GiftDisplayCount = "GiftDisplayCount";
        public const string GiftClickCount = "GiftClickCount";
        public const string GiftPurchasedCount = "GiftPurchasedCount";
        public const string SignSevenDayReward = "SignSevenDayReward";
        public const string SignSevenDayLastReward = "SignSevenDayLastReward";
        public const string StartCoutDR = "StartCoutDR";
        public const string WinCoutDR = "WinCoutDR";
        public const string LoseCoutDR = "LoseCoutDR";
        public const string StartCout = "StartCout";
        public const string WinCout = "WinCout";
        public const string LoseCout = "LoseCout";
        public const string EnterNewChapter = "EnterNewChapter";
        public const string BuyWeapon = "BuyWeapon";
        public const string UpgradePartFaster = "UpgradePartFaster";
        public const string WeaponTryOFF = "WeaponTryOFF";
        public const string VIPGiftClick = "VIPGiftClick";
        public const string CloseAdGiftClick = "CloseAdGiftClick";
        public const string CloseAdGiftBuy = "CloseAdGiftBuy";
        /// <summary>
        /// Twelve numbered Click names are followed by twelve Finish names with the same numbers,
        /// so a Click and its Finish can be compared number by number.
        /// </summary>
        public const string RewardVideo1Click = "RewardVideo1Click";
        public const string RewardVideo2Click = "RewardVideo2Click";
        public const string RewardVideo3Click = "RewardVideo3Click";
        public const string RewardVideo4Click = "RewardVideo4Click";
        public const string RewardVideo5Click = "RewardVideo5Click";
        public const string RewardVideo6Click = "RewardVideo6Click";
        public const string RewardVideo7Click = "RewardVideo7Click";
        public const string RewardVideo8Click = "RewardVideo8Click";
        public const string RewardVideo9Click = "RewardVideo9Click";
        public const string RewardVideo10Click = "RewardVideo10Click";
        public const string RewardVideo11Click = "RewardVideo11Click";
        public const string RewardVideo12Click = "RewardVideo12Click";
        public const string RewardVideo1Finish = "RewardVideo1Finish";
        public const string RewardVideo2Finish = "RewardVideo2Finish";
        public const string RewardVideo3Finish = "RewardVideo3Finish";
        public const string RewardVideo4Finish = "RewardVideo4Finish";
        public const string RewardVideo5Finish = "RewardVideo5Finish";
        public const string RewardVideo6Finish = "RewardVideo6Finish";
        public const string RewardVideo7Finish = "RewardVideo7Finish";
        public const string RewardVideo8Finish = "RewardVideo8Finish";
        public const string RewardVideo9Finish = "RewardVideo9Finish";
        public const string RewardVideo10Finish = "RewardVideo10Finish";
        public const string RewardVideo11Finish = "RewardVideo11Finish";
        public const string RewardVideo12Finish = "RewardVideo12Finish";

        // sends the value now
        public static void DirectSendEvent(string eventName, float eventValue)
        {
            // Keeps no state of its own, so the other helpers decide what value is reported and
            // this one only passes it to AddDesignEvents unchanged.
            SniperSDKMgr.GetInstance().MyGASDK.AddDesignEvents(eventName, eventValue);
        }

        // sends only the first time on this device
        public static void RecordSendEvent(string eventName, float eventValue)
        {
            // The flag is only ever 0 or 1. With the flag at 0 the call sends eventValue and sets
            // the flag. After that, every later call with the same name sends nothing on this
            // device, whatever value it carries.
            if (PlayerPrefs.GetInt(eventName, 0) == 0)
            {
                DirectSendEvent(eventName, eventValue);
                // The flag is set after the send, so the first call's value is the one that
                // reaches the SDK.
                PlayerPrefs.SetInt(eventName, 1);
            }
        }

        // adds the value to this device's total and sends the total
        public static void CalculateSendEvent(string eventName, float eventValue)
        {
            // The running total starts at 0 for a new name. For example, with 30 already stored
            // and eventValue 20, it saves 50 and sends 50 rather than 20.
            float total = PlayerPrefs.GetFloat(eventName, 0) + eventValue;
            PlayerPrefs.SetFloat(eventName, total);
            DirectSendEvent(eventName, total);
        }

        // counts one more occurrence on this device and sends the count
        public static void SingleSendEvent(string eventName)
        {
            // Each call adds one and sends the new count, not 1. For example, after two earlier
            // calls 2 is stored, so the third call saves 3 and sends 3. The int count becomes the
            // float value AddDesignEvents takes.
            int count = PlayerPrefs.GetInt(eventName, 0) + 1;
            PlayerPrefs.SetInt(eventName, count);
            DirectSendEvent(eventName, count);
        }
    }
}
