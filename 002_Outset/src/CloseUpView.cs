/*
 * Listens for the battle-win event. About 1.4 seconds after the event arrives, it tells the level
 * manager to end the game with the received result, except in challenge games. OnDestroy removes
 * the handler again.
 */
using UnityEngine;

public class CloseUpView : MonoBehaviour
{
    private bool _isWin;

    void Awake()
    {
        UnRegisterEvent();
        RegisterEvent();
    }

    void OnDestroy()
    {
        UnRegisterEvent();
    }

    void RegisterEvent()
    {
        EventDispatcher.RegEvent(BattleEventDef.Battle_Win_Event, SendWinEvent);
    }

    void UnRegisterEvent()
    {
        EventDispatcher.UnRegEvent(BattleEventDef.Battle_Win_Event, SendWinEvent);
    }

    object[] SendWinEvent(bool hasCallback, object[] options)
    {
        // options[0] carries the result as a bool; GameRoutine sends false on a loss and true on a
        // win.
        _isWin = (bool)options[0];
        // Invoke runs on scaled time, so a slowed Time.timeScale stretches this delay.
        Invoke("NotifyGameEnd", 1.4f);
        return null;
    }

    void NotifyGameEnd()
    {
        if (!GlobalMiscData.Instance.isChallengeGame())
        {
            try
            {
                PVELevelManager.Instance.EndGame(_isWin);
            }
            catch (System.Exception e)
            {
                // A failure inside EndGame is only logged; it is not rethrown.
                Debug.Log("NotifyGameEnd: Exception:"+e.Message);
            }
        }
    }
}
