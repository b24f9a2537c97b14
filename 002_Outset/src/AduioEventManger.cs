/*
 * Plays one-shot sound effects, chosen by index from EventAudio, through an AudioSource that Start
 * adds to this object. An index outside the array logs an error and plays nothing.
 */
using UnityEngine;

public class AduioEventManger : MonoBehaviour
{
    private AudioSource audioPlay;
    public AudioClip[] EventAudio;

    void Start()
    {
        this.audioPlay = this.gameObject.AddComponent<AudioSource>();
        this.audioPlay.playOnAwake = false;
        this.audioPlay.loop = false;
        this.audioPlay.Play();

    }
    public void PlayEventAudio(int _num)
    {
        int temp = _num;
        if (temp < 0 || temp >= EventAudio.Length)
        {
            Debug.LogError("There is an Error in AduioEventManger,there is an empty Eventaudio which id====="+temp);
            return;
        }
        this.audioPlay.PlayOneShot(EventAudio[temp]);
    }
}
