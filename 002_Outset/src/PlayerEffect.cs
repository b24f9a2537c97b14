/*
 * Serializable sound and effect settings for a player: Init binds them to the player's
 * AudioSource, and PlayZipSound plays one randomly chosen zip clip.
 */
using System;
using UnityEngine;
using Outset;
using FrameWork;

/// <summary>
/// 脚上特效
/// </summary>

[Serializable]
public class PlayerEffect
{
    public AudioClip[] _zipSounds;
    public AudioClip _rpgZipSounds;

    public GameObject _rebornEffect;
    public GameObject _invisibleEffect;

    private AudioSource _source;

    private AIPlayerBase _player;

    public void Init(AIPlayerBase player)
    {
        _player = player;
        _source = player.GetComponent<AudioSource>();
    }

    public void PlayZipSound()
    {
        if (_zipSounds.Length > 0)
        {
            // The int overload of Random.Range excludes its upper bound, so every index is valid;
            // an empty array plays nothing.
            int random = UnityEngine.Random.Range(0, _zipSounds.Length);
            _source.PlayOneShot(_zipSounds[random]);
        }
    }

    public void PlayReborn()
    {
    }

    public void PlayInvisible()
    {
    }
}
