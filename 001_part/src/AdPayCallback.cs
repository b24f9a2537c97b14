/*
 * Receives purchase results from the pay plugin, which is given this object's name by
 * Adunion4Unity.Init, and forwards them to one pending C# callback. Awake makes the scene instance
 * the shared Instance and keeps its GameObject across scene loads. The SetCallback overloads store
 * the callback before a purchase completes. When the debug flag is on, they invoke it immediately
 * with the static _pay or _id value instead.
 */
using UnityEngine;
using System;

public class AdPayCallback : MonoBehaviour
{
    private Action<string> callback_Str;
    private Action<int> callback_Int;
    public static string _pay = "";
    public static int _id;

    private static AdPayCallback mInstance;
    public static AdPayCallback Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new AdPayCallback();
            }

            return mInstance;
        }
    }

    void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        mInstance = this;
        GameObject.DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// Only a non-empty result whose first comma-separated field is "1" is acted on, and it needs
    /// at least three fields. That result triggers AdVedioCallBack.Instance.AdFree(), hands the
    /// third field to the string callback, then clears both callbacks so a later result is not
    /// delivered to the same caller again.
    /// </summary>
    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            String[] resultArr = result.Split(',');
            if (resultArr[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payId : " + resultArr[1]);
                Debug.Log("+++AdPayCallback payStr : " + resultArr[2]);
                AdVedioCallBack.Instance.AdFree();
                if (callback_Int != null || callback_Str != null)
                {
                    callback_Str(resultArr[2]);
                    callback_Int = null;
                    callback_Str = null;
                }
            }
        }
    }
    public void SetCallback(Action<string> action)
    {
        callback_Str = action;
        if (Adunion4Unity.debug)
        {
            callback_Str(_pay);
        }
    }

    public void SetCallback(Action<int> action)
    {
        callback_Int = action;
        if (Adunion4Unity.debug)
        {
            callback_Int(_id);
        }
    }
}
