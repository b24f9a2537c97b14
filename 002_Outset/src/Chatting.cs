/*
 * Slides a chat widget in from an off-screen position and plays its up and down panel animations.
 * Pressing the Talk button does not start the slide directly; it broadcasts UI_Chat_Move, and
 * every Chatting that registered in Awake restarts its slide in OnEnterAni. Each slide is a
 * coroutine that moves linearly from OutPsition to InPsition over duration seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using FrameWork;

public class Chatting : WidgetBase
{
    #region Ani THings

    [Header("----- Ani -----")]
    public UIAniAgent _aniAgent;

    #endregion

    /// <summary>
    /// Holds the running slide coroutine so a new slide can stop the previous one and never run two
    /// at once.
    /// </summary>
    private IEnumerator _moveAni;
    private IEnumerator _RankAni;
    [SerializeField]
    private RectTransform ChatPanel;
    private RectTransform _rectTrans;
    public Vector2 OutPsition;
    public Vector2 InPsition;

    private float _elapse = 0;
    public float duration = 0;
                
    void Awake()
    {
        _rectTrans = gameObject.GetComponent<RectTransform>();
        // Registers here so a Talk press on any Chatting reaches this instance through the
        // dispatcher.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Chat_Move, OnEnterAni);
    }

    public void OnChatPanel(Button chatting)
    {
        if (chatting.name == "Talk")
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_Chat_Move);
        }

        if (chatting.name == "SenExit")
        {
            // SenExit puts the separate ChatPanel back at anchored position zero and leaves this
            // widget's slide alone.
            ChatPanel.anchoredPosition = new Vector2(0,0);
        }
    }

    private object[] OnEnterAni(bool hasCallback, object[] options)
    {
        EnterPlay();
        return null;
    }

    private void EnterPlay()
    {
        // Snaps to the start point first, so a slide begun mid-way restarts from OutPsition.
        _rectTrans.anchoredPosition = OutPsition;    
        if (_moveAni != null)
        {
            StopCoroutine(_moveAni);
        }

        _elapse = 0;
        _moveAni = StartMoveAni();
        StartCoroutine(_moveAni);
    }

    /// <summary>
    /// move
    /// </summary>
    /// <returns></returns>
    IEnumerator StartMoveAni()
    {
        while (_elapse < duration)
        {
            // Example: with duration 0.5 and _elapse 0.25, the widget sits halfway between
            // OutPsition and InPsition.
            _rectTrans.anchoredPosition = OutPsition + (InPsition - OutPsition) * _elapse / duration;
            _elapse += Time.deltaTime;
            yield return null;
        }

        // Lands exactly on InPsition, since the last frame's step can fall short of it; with
        // duration 0 the loop never runs and the widget lands there at once.
        _rectTrans.anchoredPosition = InPsition;
       
    }
    #region 挽救面板

    public void OnRankListClickPop()
    {
        _aniAgent.Play("ChattingUp"); 
    }
    public void OnRankListClickPush()
    {
        _aniAgent.Play("ChattingDown"); 
    }
    #endregion
}
