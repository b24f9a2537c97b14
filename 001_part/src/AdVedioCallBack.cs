/*
 * Keeps one scene-persistent component that relays ad results and schedules delayed ad calls to
 * Adunion4Unity. handleResult splits a comma-separated result string and, when its first field is
 * "1", runs the action stored by SetCallback once. The Start* methods run their work later through
 * coroutines. Update polls every frame: it shows a full-screen ad after a pause is held long
 * enough, shows the loading image at most once per LOADING_CD seconds while startShow is set, and
 * hides a "loading" icon while stopShow is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdVedioCallBack : MonoBehaviour
{
    private readonly float AD_DELAY_TIME = 0.3f;

    private readonly float PAUSE_TIME = 3f;

    private readonly float LOADING_CD = 10f;

    private Action callback;

    private static AdVedioCallBack mInstance;
    private bool pause;
    private float pauseTime;
    private float showLoading;
    private bool canShow;

    public static AdVedioCallBack Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new AdVedioCallBack();

            return mInstance;
        }
    }

    void Awake()
    {
        Debug.Log("+++ AdVedioCallBack Awake \n" + "Screen width:" + Screen.width + "  height:" + Screen.height);
        // The component placed in the scene replaces whatever the getter held, so Instance
        // resolves to this object from then on.
        mInstance = this;
        GameObject.DontDestroyOnLoad(this.gameObject);
    }

    public void handleResult(string result)
    {
        Debug.Log("+++AdVedioCallBack handleResult: " + result);
        if (!String.IsNullOrEmpty(result))
        {
            string[] strings = result.Split(new char[] { ',' });
            // For "1,abc" the first field is "1", so the stored action runs and is then cleared; a
            // second "1" does nothing until SetCallback is called again.
            if (strings[0].Equals("1"))
            {
                Debug.Log("+++AdVedioCallBack str : " + strings[0]);
                if (callback != null)
                {
                    callback();
                    callback = null;
                }
            }
        }
    }


    public void SetCallback(Action action)
    {
        this.callback = action;
        // In debug mode the action runs at once and also stays stored, so a later "1" result runs
        // it a second time.
        if (Adunion4Unity.debug)
            action();
    }

    public void StartAdDelay(string type)
    {
        // A stored preference value of 1 under VIDEO_STR suppresses the delayed full-screen ad.
        if(PlayerPrefs.GetInt(Adunion4Unity.VIDEO_STR,0) != 1){
            StartCoroutine(AdDelay(type));
        }
    }

    IEnumerator AdDelay(string type)
    {
        Debug.Log("+++ ad delay " + AD_DELAY_TIME + "s");
        yield return new WaitForSeconds(AD_DELAY_TIME);
        Adunion4Unity.Instance.ShowFullScreenAd(type);
    }

    public void StartIconDelay(string name, float time)
    {
        StartCoroutine(IconDelay(name, time));
    }

    IEnumerator IconDelay(string name, float time)
    {
        Debug.Log("+++ icon delay " + time + "s");
        yield return new WaitForSeconds(time);
        Adunion4Unity.Instance.ShowVideoIcon(name);
    }

    public void StartAction(Action act, float time)
    {
        StartCoroutine(ActDelay(act, time));
    }

    IEnumerator ActDelay(Action act, float time)
    {
        Debug.Log("+++ action delay " + time + "s");
        yield return new WaitForSeconds(time);
        act();
    }
    public void SetPause()
    {
        pause = true;
        pauseTime = Time.realtimeSinceStartup;
    }
    public void CancelSetPause()
    {
        pause = false;
    }

    private void ShowPauseDelayAd()
    {
        if (pause)
        {
            // realtimeSinceStartup ignores Time.timeScale. Clearing pause makes the ad fire only
            // once per SetPause.
            if (Time.realtimeSinceStartup - pauseTime >= PAUSE_TIME) {
                Adunion4Unity.Instance.ShowFullScreenAd("11");
                pause = false;
            }
        }
    }

    void Update()
    {
        ShowPauseDelayAd();
        if (Adunion4Unity.Instance.startShow && !canShow) {
            // showLoading starts at 0, so the first show waits until 10 s of real time have
            // passed. Each later show waits 10 s after the previous one.
            if (Time.realtimeSinceStartup - showLoading >= LOADING_CD)
            {
                showLoading = Time.realtimeSinceStartup;
                canShow = true;
            }
        }
        // Runs in the same frame canShow becomes true, so the image shows once and the cooldown
        // restarts.
        if (Adunion4Unity.Instance.startShow && canShow)
        {
            Adunion4Unity.Instance.ShowLoadingImg();
            canShow = false;
        }
        if (Adunion4Unity.Instance.stopShow)
        {
            if (Adunion4Unity.iconName.Contains("loading")) {
                Adunion4Unity.Instance.HiddenVideoIcon();
            }
        }
    }
    public void AdFree()
    {
        PlayerPrefs.SetInt("adfree", 1);
    }
}
