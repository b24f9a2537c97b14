using UnityEngine;

/// <summary>
/// AudioShow only assigns the clip and does not play it; AudioShowSecond plays a one-shot, which
/// leaves the assigned clip as it is.
/// </summary>
public class ShowAudio : MonoBehaviour {
    public AudioClip[] ShowAD;
    AudioSource ShowADS;
    public float AudioVolume;

    // Use this for initialization
    void Start () {
        ShowADS = GetComponent<AudioSource>();
    }

    public void AudioShow(int  i)
    {
        ShowADS.clip = ShowAD[i];
    }
    public  void AudioShowSecond(AudioClip ads)
    {
        ShowADS.PlayOneShot(ads);
    }
	// Update is called once per frame
	void Update () {

    }
}
