/*
 * Voice-type clips all go through PlayOneShot on one voice source, so they can overlap, and a
 * missing source or clip is silently skipped. Footsteps and rain instead loop on their own sources
 * until the matching Stop call.
 */
using UnityEngine;

/// <summary>
/// The sounds of a fighting unit: combo and headshot calls, steps, hits, heartbeat, items and
/// the win voice; steps and rain loop on their own sources.
/// </summary>
public class SndEffect : MonoBehaviour
{
    public AudioClip[] _comboClips;
    public AudioClip _headShotClip;
    public AudioClip _hitClip;
    public AudioClip _heartBeatClip;
    public AudioClip _injuredClip;
    public AudioClip _useBulletClip;
    public AudioClip _useMedicClip;
    public AudioClip _winGoClip;
    public AudioClip _winYesClip;
    public AudioSource _voiceSource;
    public AudioSource _footStepSource;
    public AudioSource _rainSource;

    private void Awake()
    {
        // A source set in the Inspector wins; otherwise this object's AudioSource is used, and if
        // there is none every one-shot call does nothing.
        if (_voiceSource == null)
        {
            _voiceSource = GetComponent<AudioSource>();
        }
    }

    private void PlayOneShot(AudioClip clip)
    {
        if (_voiceSource != null && clip != null)
        {
            _voiceSource.PlayOneShot(clip);
        }
    }

    // The combo call for the combo count, the last clip for every count beyond the list.
    public void PlayCombo(int combo)
    {
        // Combo 1 or less plays nothing. Combo 2 takes clip 0, and with three clips, combo 5 gives
        // Min(3, 2) = clip 2.
        if (_comboClips == null || _comboClips.Length == 0 || combo < 2)
        {
            return;
        }
        PlayOneShot(_comboClips[Mathf.Min(combo - 2, _comboClips.Length - 1)]);
    }

    public void PlayHeadShot() { PlayOneShot(_headShotClip); }

    public void PlayHit() { PlayOneShot(_hitClip); }

    public void PlayHeartBeat() { PlayOneShot(_heartBeatClip); }

    public void PlayInjured() { PlayOneShot(_injuredClip); }

    public void PlayUseBullet() { PlayOneShot(_useBulletClip); }

    public void PlayUseMedic() { PlayOneShot(_useMedicClip); }

    public void PlayWinGo() { PlayOneShot(_winGoClip); }

    public void PlayWinYes() { PlayOneShot(_winYesClip); }

    public void PlayFootStep()
    {
        // The isPlaying check lets this be called every frame while walking without restarting the
        // loop.
        if (_footStepSource != null && !_footStepSource.isPlaying)
        {
            _footStepSource.loop = true;
            _footStepSource.Play();
        }
    }

    public void StopFootStep()
    {
        if (_footStepSource != null)
        {
            _footStepSource.Stop();
        }
    }

    public void RainDay()
    {
        if (_rainSource != null)
        {
            // Unlike footsteps, there is no isPlaying check, so a second call restarts the rain
            // clip from its start.
            _rainSource.loop = true;
            _rainSource.Play();
        }
    }

    public void StopRain()
    {
        if (_rainSource != null)
        {
            _rainSource.Stop();
        }
    }
}
