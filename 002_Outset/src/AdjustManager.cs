/*
 * Sends analytics events through SDK.AdjustEventKey for payments, launches, tutorials, three-day
 * logins, rewarded videos and shares. Methods ending in User send at most once per device. They
 * store the device identifier in PlayerPrefs under the event key and skip the send while the
 * stored value matches it.
 */
using UnityEngine;
using SDK;
/// <summary>
/// 聚合工具事件打点管理器
/// </summary>
public class AdjustManager {

	/// <summary>
	/// Sends a revenue event with Value in USD, then a plain count event through PayEvent.
	/// currencyName and Eventvalue are not used here.
	/// </summary>
	public void Pay(string currencyName, string Eventvalue, double Value) {
        SDK.AdjustEventKey.PaySendEvent(SDK.AdjustEventKey.iap, SDK.AdjustEventKey.iapToken, Value, "USD", Value.ToString());
        this.PayEvent("USD", Value.ToString(), Value);
    }
    /// <summary>
    /// Sends only a count of "1"; none of its parameters are used.
    /// </summary>
    public void PayEvent(string currencyName, string Eventvalue, double Value)
    {
        SDK.AdjustEventKey.DirectSendEvent(SDK.AdjustEventKey.iapevent, SDK.AdjustEventKey.iapeventToken, "1");
    }
    public void PayUser(string currencyName, double Value) {
        // Until the device id has been stored under this key, the comparison fails and the event
        // fires. Saving the id afterwards suppresses later sends on the same device.
        if (PlayerPrefs.GetString(SDK.AdjustEventKey.iapuser) != SystemInfo.deviceUniqueIdentifier) {
            SDK.AdjustEventKey.DirectSendEvent(SDK.AdjustEventKey.iapuser, SDK.AdjustEventKey.iapuserToken, SystemInfo.deviceUniqueIdentifier);
            PlayerPrefs.SetString(SDK.AdjustEventKey.iapuser, SystemInfo.deviceUniqueIdentifier);
        }
    }
    public void LaunchEvent() {
        SDK.AdjustEventKey.DirectSendEvent(SDK.AdjustEventKey.LaunchEvent, SDK.AdjustEventKey.LaunchEventToken, "1");
    }
    public void LaunchUser() {
        if (PlayerPrefs.GetString(SDK.AdjustEventKey.LaunchUser) != SystemInfo.deviceUniqueIdentifier) {
            SDK.AdjustEventKey.DirectSendEvent(SDK.AdjustEventKey.LaunchUser, SDK.AdjustEventKey.LaunchUserToken, SystemInfo.deviceUniqueIdentifier);
            PlayerPrefs.SetString(SDK.AdjustEventKey.LaunchUser, SystemInfo.deviceUniqueIdentifier);
        }
    }
    /// <summary>
    /// Unlike the User methods, Tutorials, Login3DaysEvent and RewardVideo send on every call, with
    /// the device id as the value.
    /// </summary>
    public void Tutorials() {
        SDK.AdjustEventKey.DirectSendEvent(SDK.AdjustEventKey.Tutorials, SDK.AdjustEventKey.TutorialsToken, SystemInfo.deviceUniqueIdentifier);
    }
    public void Login3DaysEvent() {
        SDK.AdjustEventKey.DirectSendEvent(SDK.AdjustEventKey.Login3DaysEvent, SDK.AdjustEventKey.Login3DaysEventToken, SystemInfo.deviceUniqueIdentifier);
    }
    public void RewardVideo() {
        SDK.AdjustEventKey.DirectSendEvent(SDK.AdjustEventKey.RewardVideo, SDK.AdjustEventKey.RewardVideoToken, SystemInfo.deviceUniqueIdentifier);
    }
    public void RewardVideoUser() {
        if (PlayerPrefs.GetString(SDK.AdjustEventKey.RewardVideoUser) != SystemInfo.deviceUniqueIdentifier) {
            SDK.AdjustEventKey.DirectSendEvent(SDK.AdjustEventKey.RewardVideoUser, SDK.AdjustEventKey.RewardVideoUserToken, SystemInfo.deviceUniqueIdentifier);
            PlayerPrefs.SetString(SDK.AdjustEventKey.RewardVideoUser, SystemInfo.deviceUniqueIdentifier);
        }
        
    }
    public void ShareFB() {
        // The event value is the device id with "+1" appended.
        SDK.AdjustEventKey.DirectSendEvent(SDK.AdjustEventKey.ShareFB, SDK.AdjustEventKey.ShareFBToken, SystemInfo.deviceUniqueIdentifier + "+1");
    
    }
}
