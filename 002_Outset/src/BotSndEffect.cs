/*
 * Plays a bot's sound clips as one-shots: each public method hands its own clip field to Play,
 * which finds or adds one AudioSource on the first sound and keeps it for later ones.
 */
using UnityEngine;

/// <summary>
/// The sounds of a bot: appearing, spawning, dying, being blown up, steps, its crazy cry and a
/// bomb's beeps.
/// </summary>
public class BotSndEffect : MonoBehaviour
{
    public AudioClip appearClip;
    public AudioClip spawnClip;
    public AudioClip deadClip;
    public AudioClip floatClip;
    public AudioClip floatDropClip;
    public AudioClip crazyClip;
    public AudioClip beepClip;
    public AudioClip stepClip;

    private AudioSource _source;

    private void Play(AudioClip clip)
    {
        // An unset clip plays nothing, and no AudioSource is looked up or added for it.
        if (clip == null)
        {
            return;
        }
        if (_source == null)
        {
            _source = GetComponent<AudioSource>();
            if (_source == null)
            {
                _source = gameObject.AddComponent<AudioSource>();
            }
        }
        // PlayOneShot lets sounds overlap on the one source, so a step does not cut off the dead
        // sound.
        _source.PlayOneShot(clip);
    }

    public void PlayAppear() { Play(appearClip); }

    public void PlaySpawnSound() { Play(spawnClip); }

    public void PlayDeadSound() { Play(deadClip); }

    public void PlayFloatSound() { Play(floatClip); }

    public void PlayFloatDropClipSound() { Play(floatDropClip); }

    public void playCreazySound() { Play(crazyClip); }

    public void PlayBeepSound() { Play(beepClip); }

    public void PlayStep() { Play(stepClip); }
}
