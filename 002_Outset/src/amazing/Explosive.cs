/*
 * An armed explosive goes off only once. A collision while _isActive is set records the blast
 * point and calls Boom. Boom clears the flag, spawns a pooled effect, damages the gathered pawns,
 * plays the boom clip, shakes the camera if the player is near, and hides the object two seconds
 * later. _isActive starts false and nothing here sets it, so a subclass such as GrenadeController
 * must arm the explosive first.
 */
using System.Collections.Generic;
using Outset;
using UnityEngine;

namespace amazing
{
    /// <summary>
    /// Something that blows up (rocket, grenade, spider mine): on impact it shows its explosion
    /// and hurts every unit within the damage radius except the thrower's side.
    /// </summary>
    public class Explosive : MonoBehaviour
    {
        public float _damage = 100f;
        public float _damageRadius = 3f;
        public GameObject _explodeEffect;
        public GameObject _childEffect;
        public AudioClip _boomAudio;
        public float shakeDistance = 15f;

        [System.NonSerialized]
        public ActionController _acOwner;
        protected bool _isActive;
        protected Vector3 _boomPosition;
        protected AudioSource _audioSource;
        protected GameObject _rangDrawer;
        protected List<Pawn> targets = new List<Pawn>();

        protected virtual void Awake()
        {
            _audioSource = GetComponent<AudioSource>();
        }

        protected virtual void OnCollisionEnter(Collision collision)
        {
            if (!_isActive)
            {
                return;
            }
            // The blast is centred where the body is at contact, overwriting any point set before
            // it.
            _boomPosition = transform.position;
            Boom();
        }

        protected virtual void Boom()
        {
            // Cleared first so that a later collision or the grenade's fuse cannot set it off a
            // second time.
            _isActive = false;
            ShowExplodeEffect();
            TakeDamage(PropManager.PropType.Grenade);
            if (_audioSource != null && _boomAudio != null)
            {
                _audioSource.PlayOneShot(_boomAudio);
            }
            if (ShouldShakeCamera())
            {
                ShakeCamera();
            }
            // Invoked by name, so renaming Disapear breaks this without any compile error.
            Invoke("Disapear", 2f);
        }

        protected virtual void ShowExplodeEffect()
        {
            if (_explodeEffect != null)
            {
                GameObject effect = PoolUtils.Spawn(_explodeEffect, _boomPosition, Quaternion.identity, EPoolType.Effect);
                PoolUtils.Despawn(effect, 3f, EPoolType.Effect);
            }
        }

        /// <summary>
        /// Hurts each living unit in the radius once; units of the thrower's group are spared.
        /// </summary>
        protected void TakeDamage(PropManager.PropType type)
        {
            targets.Clear();
            foreach (Collider c in Physics.OverlapSphere(_boomPosition, _damageRadius))
            {
                HitTriggerAgent hit = c.GetComponent<HitTriggerAgent>();
                // Several colliders of one pawn resolve to the same Pawn, and the Contains check
                // below turns them into a single hit.
                Pawn p = hit != null ? hit.GetOwnerPawn() : c.GetComponentInParent<Pawn>();
                if (p == null || !p.IsAlived || targets.Contains(p))
                {
                    continue;
                }
                // Allies are spared only when the thrower and the pawn both have AI agents; with
                // no owner, every living pawn in range is hit.
                if (_acOwner != null && p._aiAgent != null && _acOwner._aiAgent != null && p._aiAgent._groupId == _acOwner._aiAgent._groupId)
                {
                    continue;
                }
                targets.Add(p);
            }
            foreach (Pawn p in targets)
            {
                Vector3 dir = p.transform.position - _boomPosition;
                // Damage has no falloff: with the defaults, a pawn whose colliders only just reach
                // into the 3-unit sphere still takes the full 100.
                p.OnHit(_acOwner, _damage, p.transform.position, dir, BodyType.None, null, false);
            }
        }

        // The camera shakes when the player is near the blast.
        protected bool ShouldShakeCamera()
        {
            ActionController player = ActorManager.Instance.LocalPlayer;
            // With shakeDistance 15, a player 10 units from the blast feels the shake and one 16
            // units away does not.
            return player != null && PVECameraController.Instance != null
                && (player.transform.position - _boomPosition).magnitude <= shakeDistance;
        }

        protected void ShakeCamera()
        {
            PVECameraController.Instance.ShakeCamera(6f, 0.5f, 6, 0.7f);
        }

        protected void Disapear()
        {
            gameObject.SetActive(false);
        }
    }
}
