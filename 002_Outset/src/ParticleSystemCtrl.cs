/*
 * Plays effect sequences in a loop. init silences every entry in _transform and then starts two
 * coroutines. Player steps through _transform, running each animator for its current clip and each
 * particle system for its computed length. ZhuPlay repeatedly runs zhuzhu[0]'s animator alongside
 * zhuzhu[1]'s particle system. Both coroutines restart themselves when they finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ParticleSystemCtrl : MonoBehaviour
{
    public Transform[] _transform;
    public Transform[] zhuzhu;
    /// <summary>
    /// Holds the first Player run so it can be stopped when the sequence ends.
    /// </summary>
    IEnumerator IE;
    Material cur;
    public float WaiteTime = 0.5f;
    public void init()
    {
        for (int i = 0; i < _transform.Length; i++)
        {
            if (_transform[i] != null)
            {
                Animator animator = _transform[i].GetComponent<Animator>();
                if (animator != null)
                {
                    animator.enabled = false;
                }
                ParticleSystem ps = _transform[i].GetComponent<ParticleSystem>();
                if (ps != null)
                {
                    ps.Stop();
                }
            }
        }
        IE = Player();
        StartCoroutine(IE);
        StartCoroutine(ZhuPlay());
        // zhuzhu must hold at least two entries; cur takes the material of zhuzhu[0]'s Image.
        cur = zhuzhu[0].GetComponent<Image>().material;
    }
    // Update is called once per frame 
    void Update()
    {

    }
    IEnumerator ZhuPlay()
    {
        Animator anim = zhuzhu[0].GetComponent<Animator>();
        if (anim != null)
        {
            anim.enabled = true;
        }
        ParticleSystem ps = zhuzhu[1].GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ps.Simulate(0.0f);
            
            float particleTime = ParticleSystemLength(zhuzhu[1]);
            yield return new WaitForSeconds(particleTime);
        }
        if (anim != null)
        {
            anim.enabled = false;
        }
        // The pause between cycles is three times WaiteTime, which is 1.5 seconds with the default
        // of 0.5.
        yield return new WaitForSeconds(WaiteTime*3);
        StartCoroutine(ZhuPlay());
    }
    IEnumerator Player()
    {
        for (int i = 0; i < _transform.Length; i++)
        {
            if (_transform[i] != null)
            {
                Animator animator = _transform[i].GetComponent<Animator>();
                if (animator != null)
                {
                    animator.enabled = true;
                    float time = 0;
                    // An inactive object waits 0 seconds; otherwise the wait is the length of the
                    // first clip on layer 0.
                    if (animator.gameObject.activeSelf)
                    {
                        time = animator.GetCurrentAnimatorClipInfo(0)[0].clip.length;
                    }
                    else time = 0;
                    yield return new WaitForSeconds(time);
                    animator.enabled = false;
                }
            }
            if (_transform[i] != null)
            {
                ParticleSystem ps = _transform[i].GetComponent<ParticleSystem>();
                if (ps != null)
                {
                    ps.Simulate(0.0f);

                    float particleTime = ParticleSystemLength(_transform[i]);
                    yield return new WaitForSeconds(particleTime);
                }
            }
            yield return new WaitForSeconds(WaiteTime);
        }
        // After the last entry, the stored run is stopped and a new Player starts, so the sequence
        // loops from the beginning.
        StopCoroutine(IE);
        StartCoroutine(Player());
        yield return null;
    }

    /// <summary>
    /// Computes a play time for the particle systems on this transform only, not its children. It
    /// returns -1 as soon as any enabled emitter loops. Otherwise it takes the longest of delay
    /// plus lifetime (when the emission rate is 0 or less) or delay plus the larger of duration and
    /// lifetime. Example: delay 0.5, duration 2, lifetime 3 and rate 10 give 3.5; no enabled
    /// emitters give 0.
    /// </summary>
    public static float ParticleSystemLength(Transform transform)
    {
        ParticleSystem[] pss = transform.GetComponents<ParticleSystem>();
        float result = 0;
        foreach (ParticleSystem ps in pss)
        {
            if (ps.emission.enabled)
            { /*是否开启发射模块*/
                if (ps.main.loop)
                {
                    return -1;
                } /*循环播放粒子系统*/

                float psTime = 0;

                if (ps.emissionRate <= 0)
                {
                    psTime = ps.main.startDelayMultiplier + ps.main.startLifetimeMultiplier;
                }
                else
                {
                    psTime = ps.main.startDelayMultiplier + Mathf.Max(ps.main.duration, ps.main.startLifetimeMultiplier);
                }

                if (psTime > result)
                {
                    result = psTime;
                } /*记录最长的发射事件*/
            }
        }

        return result;
    }
}
