/*
 * Plays a weapon's sound clips through one AudioSource on its object, switches the muzzle flash on
 * and off, spawns pooled impact effects and builds the grab effect under a weapon. Each sound
 * method goes through PlayOneShot, which skips an unassigned clip, and the Source property finds
 * or adds the AudioSource on first use.
 */
using UnityEngine;

/// <summary>
/// The sounds and effects of a weapon: shot, reload, bolt and equip sounds, the muzzle flash,
/// the impact effect where a shot lands, the grab effect and the bullet-cam effect.
/// </summary>
public class WeaponEffect : MonoBehaviour
{
    public AudioClip _shootSound;
    public AudioClip _pullOutSound;
    public AudioClip _takeUpSound;
    public AudioClip _reloadSound;
    public AudioClip _boltSound;
    public GameObject _fireEffect;
    public GameObject _hitEffect;
    public GameObject _grabEffect;
    public GameObject _BulletEffctAniamtion;

    private AudioSource _audioSource;

    private AudioSource Source
    {
        get
        {
            // The source is cached after the first lookup. The lookup runs again only if the
            // cached source is destroyed, because Unity's null check then returns true.
            if (_audioSource == null)
            {
                _audioSource = GetComponent<AudioSource>();
                if (_audioSource == null)
                {
                    _audioSource = gameObject.AddComponent<AudioSource>();
                }
            }
            return _audioSource;
        }
    }

    public void PlayOneShot(AudioClip clip, float volume)
    {
        if (clip != null)
        {
            Source.PlayOneShot(clip, volume);
        }
    }

    public void PlayShootSound() { PlayOneShot(_shootSound, 1f); }

    public void PlayPullOutSound() { PlayOneShot(_pullOutSound, 1f); }

    public void PlayTakeUpSound() { PlayOneShot(_takeUpSound, 1f); }

    public void PlayReloadSound(float speed)
    {
        PlayOneShot(_reloadSound, 1f);
    }

    public void PlayerBoltSound(float speed)
    {
        PlayOneShot(_boltSound, 1f);
    }

    public void OnFireEffect(bool show)
    {
        if (_fireEffect != null)
        {
            _fireEffect.SetActive(show);
        }
    }

    public void PlayEffectWhenHit(RaycastHit hit)
    {
        if (_hitEffect != null)
        {
            // Each impact takes an object from the Effect pool at the hit point, unrotated, and
            // returns it to the pool after 2 seconds.
            GameObject effect = PoolUtils.Spawn(_hitEffect, hit.point, Quaternion.identity, EPoolType.Effect);
            PoolUtils.Despawn(effect, 2f, EPoolType.Effect);
        }
    }

    // The grab weapon's effect, made once at its hand.
    public GameObject InitGrabEffect(HWeapon weapon)
    {
        // With no grab prefab an empty GameObject is made, so callers always get an object.
        // SetParent with false keeps its local position, rotation and scale, now relative to the
        // weapon.
        GameObject effect = _grabEffect != null ? Instantiate(_grabEffect) : new GameObject("GrabEffect");
        effect.transform.SetParent(weapon.transform, false);
        return effect;
    }
}
