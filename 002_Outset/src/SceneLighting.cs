/*
 * Plays a lightning effect made of two particle systems and a lightning sound. Start takes this
 * object's AudioSource for one-shot clips and adds a second one. Then, only when all three
 * lightning references are set, it starts the particles, plays the lightning sound 0.3 seconds
 * later and stops the particles after 3 seconds.
 */
using UnityEngine;

public class SceneLighting : MonoBehaviour {

    public GameObject Lighting;
    public ParticleSystem Lighting1, Lighting2;
    AudioSource ShowADS, RainShound;

	// Use this for initialization
	void Start () {
        ShowADS = this.GetComponent<AudioSource>();
        RainShound = gameObject.AddComponent<AudioSource>();
        if (Lighting == null)
        {
            return;
        }
        if (Lighting1 == null)
        {
            return;
        }
        if (Lighting2 == null)
        {
            return;
        }
        Lighting1.Play();
        Lighting2.Play();
        Lighting.GetComponent<AudioSource>().PlayDelayed(0.3f);
        // Invoke finds the method by name, so renaming LightingDisapper silently drops this stop.
        Invoke("LightingDisapper", 3f);
	}
    /// <summary>
    /// 显示闪电效果
    /// </summary>
    void ShowLighting(AudioClip audio)
    {
        if (Lighting == null)
        {
            return;
        }
        Lighting.GetComponent<AudioSource>().PlayDelayed(0.3f);
        Lighting1.Play();
        Lighting2.Play();
        ShowADS.PlayOneShot(audio);
        ShowADS.volume = 0.5f;
    }
    /// <summary>
    /// 闪电特效消失
    /// </summary>
    void LightingDisapper()
    {
        Lighting1.Stop();
        Lighting2.Stop();
    }
    /// <summary>
    /// 雨声开始播放
    /// </summary>
    void RainSoundStart()
    {
        PVELevelManager.Instance.PlayRain();
    }

    void DelayDestroy()
    {
        Destroy(Lighting);
    }
}
