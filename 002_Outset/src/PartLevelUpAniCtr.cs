/*
 * Locks a set of buttons while a level-up animation runs: StartAni disables all of them, and Play
 * sends the particle event and re-enables them half a second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class PartLevelUpAniCtr : MonoBehaviour
{
    public Button[] btn;
    void Start()
    {

    }

    void Update()
    {

    }

    public void Play()
    {
        EventDispatcher.SendEvent("WeaponPartInfo_PlayParticle");
        // Stopping first means a repeated Play restarts the half-second delay instead of running a
        // second coroutine.
        StopCoroutine("AniIE");
        StartCoroutine("AniIE");
    }

    IEnumerator AniIE()
    {
        yield return new WaitForSeconds(0.5f);
        if (btn != null)
        {
            for (int i = 0; i < btn.Length; i++)
            {
                btn[i].interactable = true;
            }
        }        
    }
    public void StartAni()
    {
        if (btn != null)
        {
            for(int i=0;i<btn.Length;i++)
            {
                btn[i].interactable = false;
            }
        }
    }
}
