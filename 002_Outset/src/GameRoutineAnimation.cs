/*
 * Plays a cutscene built from several animators chosen by an event ID, then restores the camera,
 * the UI and the local player when the clip ends or the player skips. Playecutscenes starts one
 * delayed coroutine per matching entry; after its delay, each hides the UI and camera control,
 * shows and starts the entry's animator and batch animators, and schedules PlayAni for the clip's
 * length. PlayAni and SkipAniamtion share AnimatorEventIDforEnd, End, player and _playAniRoutines
 * to undo the cutscene and call the end callback, and a skip stops the queued PlayAni coroutines.
 * A separate effect is shown at the camera's pose and hidden again through Invoke timers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Outset;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameRoutineAnimation : MonoBehaviour
{
    /// <summary>
    /// Cutscene entries matched by ID; entries whose IsExist is set stay active after the cutscene
    /// ends instead of being hidden.
    /// </summary>
    public EventAnimator[] EventsAnimaoter;

    public GameObject UnAnimatorEffect;
    /// <summary>
    /// Seconds from PlayUnAnimatorEffect until the effect appears; UnAnimatorEffectTimeEnd is
    /// counted from that moment until it hides.
    /// </summary>
    public float UnAnimatorEffectTimeStart;
    public float UnAnimatorEffectTimeEnd; 
    
    private Dictionary<int, Animator> _AnimatorDict = new Dictionary<int, Animator>();

    /// <summary>
    /// ID of the cutscene being played; PlayAni and SkipAniamtion use it to pick the entries to
    /// hide, and 0 means none.
    /// </summary>
    private int AnimatorEventIDforEnd;
    private static GameRoutineAnimation _instance;

    /// <summary>
    /// End callback of the latest cutscene; SkipAniamtion does nothing while it is null.
    /// </summary>
    private System.Action End;
    private List<Coroutine> _playAniRoutines = new List<Coroutine>();
    public static GameRoutineAnimation Instance
    {
        get { return _instance; }
    }
    

    private void Awake()
    {
        // The first instance becomes the singleton; a later one destroys only this component, not
        // its GameObject.
        if (null == _instance)
        {
            _instance = this;
        }
        else
        {
            Destroy(this);
        }
    }
    /// <summary>
    /// When false, a pending PlayAni drops its callback without restoring anything and sets this
    /// back to true.
    /// </summary>
    private bool isExcute=true;
    
    /// <summary>
    /// Set by an entry flagged ISplayer; the player is hidden for the cutscene and rendered again
    /// when it ends or is skipped.
    /// </summary>
    AIPlayerBase player;
    public void Playecutscenes(int ID, Action endAni = null)
    {
        AnimatorEventIDforEnd = ID;
        // ID 0 plays nothing, matching the value that marks no active cutscene.
        if (ID != 0)
        {
            Debug.Log("@@@@@@@@!!!!@@@@@@@@@@!!!!!!@@@@@@"+Time.time);
            float _time = 0f;
            for (int i = 0; i < EventsAnimaoter.Length; i++)
            {
                if(EventsAnimaoter[i].ID==ID&&EventsAnimaoter[i]._animator!=null)
                {
                    // The index is passed into the callback rather than captured, because every
                    // closure would otherwise share the loop's i and read its final value.
                    StartCoroutine(DelayPlayAni(EventsAnimaoter[i].delayTime,i, (int a) =>
                    {
                        if (PVECameraController.Instance != null&&EventsAnimaoter[a].IsCamera)
                        {
                            if (PVECameraController.Instance.Core.enabled)
                            {
                              
                                PVECameraController.Instance.Core.enabled = false;

                            }
                            if (PVEUIManager.Instance!=null)
                            {
                                PVEUIManager.Instance.Hide();
                            }
                        }

                        if (EventsAnimaoter[a].ISplayer)
                        {
                            // Hides the player's model and moves the animator onto the player's
                            // position and rotation, so the cutscene starts where the player
                            // stands.
                            player= ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
                            player.UnRender();
                            EventsAnimaoter[a]._animator.gameObject.transform.position = player.AcOwner.gameObject.transform.position;
                            EventsAnimaoter[a]._animator.gameObject
                                .transform.eulerAngles = player.AcOwner.gameObject.transform.eulerAngles;
                        }
                        EventsAnimaoter[a]._animator.gameObject.SetActive(true);
                        if (!EventsAnimaoter[a]._animator.enabled)
                        {
                            EventsAnimaoter[a]._animator.enabled = true;
                        }
                        // Starts the named state at its first frame with no blend, so a replay
                        // does not continue from where it stopped.
                        EventsAnimaoter[a]._animator.CrossFadeInFixedTime("Base.AnimaionEvent",0);
                        for (int b = 0; b < EventsAnimaoter[a].BatchAnimator.Length; b++)
                        {
                            if (EventsAnimaoter[a].BatchAnimator[b] != null)
                            {
                                // Batch animators are only activated after their own delays,
                                // counted from the moment this entry starts.
                                StartCoroutine(DelayPlayAni(EventsAnimaoter[a].BatchAnimator[b].delayTime,b, (int c) =>
                                {
                                    EventsAnimaoter[a].BatchAnimator[c]._animator
                                        .gameObject.SetActive(true);
                                }));
                            }
                        }

                            // The first clip's length is the cutscene duration; a 4.5 s clip makes
                            // PlayAni fire 4.5 s after this entry's delay, and each matching entry
                            // schedules its own PlayAni.
                            _time = EventsAnimaoter[a]._animator.runtimeAnimatorController.animationClips[0].length;
                            if (endAni != null)
                            {
                                End = endAni;
                                // The routine is kept so SkipAniamtion can stop it before it runs
                                // the restore a second time.
                                _playAniRoutines.Add(StartCoroutine(PlayAni(_time, End)));

                            }
                    }));
            }
            }
            


        }

    }

    IEnumerator DelayPlayAni(float _time,int index, Action<int> startAni)
    {
        yield return new WaitForSeconds(_time);
        int i = index;

        if (startAni != null)
        {
            startAni(i);

        }
        this.StopCoroutine("DelayPlayAni");

    }

    /// <summary>
    /// Runs when the clip ends. A skip stops pending passes, so the callback and restore do not
    /// run a second time.
    /// </summary>
    IEnumerator PlayAni(float _time, Action endAni)
    {
        yield return new WaitForSeconds(_time);
        if (endAni != null&&isExcute)

        {

            if (PVEUIManager.Instance!=null)
            {
                PVEUIManager.Instance.Show();
            }
            for (int i = 0; i < EventsAnimaoter.Length; i++)
            {
                // Only entries of the ending ID are hidden, and batch animators marked IsExist
                // stay visible.
                if (AnimatorEventIDforEnd == EventsAnimaoter[i].ID&&EventsAnimaoter[i]._animator!=null&&!EventsAnimaoter[i].IsExist)
                {
                    EventsAnimaoter[i]._animator.gameObject.SetActive(false);
                    for (int a = 0; a < EventsAnimaoter[i].BatchAnimator.Length; a++)
                    {
                        if (EventsAnimaoter[i].BatchAnimator[a] != null&&!EventsAnimaoter[i].BatchAnimator[a].IsExist)
                        {
                            EventsAnimaoter[i].BatchAnimator[a]._animator
                                .gameObject.SetActive(false);
                        }

                    }
                }
            }

            if (PVECameraController.Instance!=null&& !PVECameraController.Instance.Core.enabled)
            {
                PVECameraController.Instance.Core.enabled = true;

            }
            AnimatorEventIDforEnd = 0;
            // End is cleared only if it still holds this callback, so a newer cutscene that
            // replaced it can still be skipped.
            if (End == endAni)
            {
                End = null;
            }

            endAni();
            if (player!=null)
            {
                player.Render();
            }

        }
        else if (endAni != null && !isExcute)
        {
            endAni = null;
            isExcute = true;
        }
       
        this.StopCoroutine("PlayAni");
    }

    /// <summary>
    /// Undoes a running cutscene at once, doing the same restore as PlayAni but calling End before
    /// clearing it.
    /// </summary>
    public void SkipAniamtion()
    {
        if (End!=null)
        {
            

            if (PVEUIManager.Instance!=null)
            {
                PVEUIManager.Instance.Show();
            }
            for (int i = 0; i < EventsAnimaoter.Length; i++)
            {
                if (AnimatorEventIDforEnd == EventsAnimaoter[i].ID&&EventsAnimaoter[i]._animator!=null&&!EventsAnimaoter[i].IsExist)
                {
                    EventsAnimaoter[i]._animator.gameObject.SetActive(false);
                    for (int a = 0; a < EventsAnimaoter[i].BatchAnimator.Length; a++)
                    {
                        if (EventsAnimaoter[i].BatchAnimator[a] != null&&!EventsAnimaoter[i].BatchAnimator[a].IsExist)
                        {
                            EventsAnimaoter[i].BatchAnimator[a]._animator
                                .gameObject.SetActive(false);
                        }

                    }
                }

            }

            AnimatorEventIDforEnd = 0;

            if (PVECameraController.Instance!=null&& !PVECameraController.Instance.Core.enabled)
            {
                PVECameraController.Instance.Core.enabled = true;

            }
            End();
            End = null;

            if (player!=null)
            {
                player.Render();
            }

            // Stops every queued PlayAni, including those of earlier cutscenes.
            foreach (Coroutine routine in _playAniRoutines)
            {
                StopCoroutine(routine);
            }
            _playAniRoutines.Clear();
        }
    }
    
    /// <summary>
    /// True while any entry's animator object is active, which includes entries left on through
    /// IsExist; an empty array gives false.
    /// </summary>
    public bool ISPlayerAniamtor()
    {
        if (EventsAnimaoter.Length>0)
        {
            for (int i = 0; i < EventsAnimaoter.Length; i++)
            {
                if (EventsAnimaoter[i]!=null&&EventsAnimaoter[i]._animator!=null&& EventsAnimaoter[i]._animator.gameObject.activeSelf)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void PlayUnAnimatorEffect()
    {
            Invoke("ShowUnAnimatorEffect",UnAnimatorEffectTimeStart);

    }

    void ShowUnAnimatorEffect()
    {
        // With no effect assigned, nothing is shown and no hide is scheduled.
        if (UnAnimatorEffect!=null)
        {
            UnAnimatorEffect.transform.position = PVECameraController.Instance.transform.position;
            UnAnimatorEffect.transform.eulerAngles = PVECameraController.Instance.transform.eulerAngles;
            UnAnimatorEffect.SetActive(true);

            Invoke("HideUnAnimatorEffect",UnAnimatorEffectTimeEnd);
        }
    }

    void HideUnAnimatorEffect()
    {
        UnAnimatorEffect.SetActive(false);

    }
}
