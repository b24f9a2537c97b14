/*
 * While enabled, repeatedly stops every particle system in yanhua and plays one chosen at random,
 * waiting waitetime plus a quarter of the length from StaticVoidCtrl.ParticleSystemLength between
 * picks. The running coroutine is kept so OnDisable can stop it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class yanhuaCtrl : MonoBehaviour
{

    private Coroutine coroutine;
    public List<ParticleSystem> yanhua = new List<ParticleSystem>();

    public float waitetime = 1f;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        coroutine=StartCoroutine(OpenParticleSystem());
    }

    IEnumerator OpenParticleSystem()
    {
        StartRandom();
        yield return new WaitForSeconds(waitetime + StaticVoidCtrl.ParticleSystemLength(transform) / 4);
        // Each round starts a new coroutine and stores it, so the handle names the newest one.
        coroutine=StartCoroutine(OpenParticleSystem());
    }



    void StartRandom()
    {
        int index=0;
        int times=0;
        // Up to ten random tries for an entry that is not playing; after ten the last pick is used
        // anyway. The list needs at least one entry for indexing.
        while(times<10)
        {
            times++;
            index = Random.Range(0,yanhua.Count);
            if(!yanhua[index].isPlaying)
            {
                break;
            }
        }
        for (int i = 0; i < yanhua.Count;i++)
        {
            yanhua[i].Stop();
        }
        yanhua[index].Play();
    }

    void OnDisable()
    {
        if(coroutine!=null)
        {
            StopCoroutine(coroutine);
        }
    }
}
