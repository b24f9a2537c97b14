/*
 * Fetches the current time from the service at TimeUrl and passes its data.currentTime field, as a
 * string, to a success callback. GetNetTime goes through NetWorkHttp with a timeout of 10 and has
 * separate success and failure handlers. GetDateTime uses GetData instead, which runs a
 * UnityWebRequest as a coroutine on GameRoot and hands the response text to a single callback. In
 * both paths an empty body goes to FailTime when one is given.
 */
using FrameWork.Net.Http;
using FrameWork;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class NetTimeService
{
    public NetTimeService() { }
    // the time API's address; a host may point it elsewhere
    public static string TimeUrl = "https://time-api.example/ServerTime";
    private static NetTimeService _instance;
    LitJson.JsonData _responseData;
    int _errorCode;
    ResponseType _responseType;

    public static NetTimeService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NetTimeService();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Returns a default DateTime at once, since the request is asynchronous. The time itself
    /// arrives later, only through SucceTime.
    /// </summary>
    public DateTime GetNetTime(Action<string> SucceTime, Action<string> FailTime = null)
    {
        DateTime dt = new DateTime();
        NetWorkHttp.Instance.Get(TimeUrl,
            (string successMsg) =>
            {
                if (!string.IsNullOrEmpty(successMsg))
                {
                    LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(successMsg);
                    // Expects a body shaped like {"data":{"currentTime":...}}. If those keys are
                    // missing, the LitJson indexer raises an exception inside this callback.
                    SucceTime(jsonData["data"]["currentTime"].ToString());
                    Debug.Log(" todo succeed");
                }
                else if (FailTime != null)
                {
                    FailTime(successMsg);
                }
            }, (string failMsg) =>
             {
                 if (FailTime != null)
                 {
                     FailTime(failMsg);
                 }
                 Debug.Log(" todo ʧ��");
             }, 10, null
            );
        return dt;
    }

    public void GetDateTime(Action<string> SucceTime, Action<string> FailTime = null)
    {
        UnityWebRequest unityWebRequest = GetData(TimeUrl,
                (string data) =>
                {
                    // Runs before the body is checked, so the wait view is hidden on both the
                    // success path and the empty-body path.
                    HudManager.Instance.HideWaitViewFull();
                    if (!string.IsNullOrEmpty(data))
                    {
                        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(data);
                        SucceTime(jsonData["data"]["currentTime"].ToString());
                    }
                    else if (FailTime != null)
                    {
                        FailTime(data);
                    }
                }, 10);
    }

    /// <summary>
    /// The timeout is applied only when it is positive, so 0 keeps UnityWebRequest's default. The
    /// request is returned at once while the coroutine sends it.
    /// </summary>
    public UnityWebRequest GetData(string url, Action<string> callBack, int timeOut = 0)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);

        if (timeOut > 0)
        {
            www.timeout = timeOut;
        }
        GameRoot.Instance.StartCoroutine(StartGetData(www, callBack));
        return www;
    }

    IEnumerator StartGetData(UnityWebRequest data, Action<string> callBack)
    {
        // The using block disposes the request after the callback returns, so the object returned
        // by GetData is not usable once the callback has run. The callback receives
        // downloadHandler.text whether or not the request succeeded, so a network error appears as
        // whatever text was downloaded.
        using (data)
        {
            yield return data.SendWebRequest();
            callBack(data.downloadHandler.text);
        }
    }
}
