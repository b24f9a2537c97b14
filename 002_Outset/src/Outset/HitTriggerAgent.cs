using UnityEngine;

namespace Outset
{
    /// <summary>
    /// A hit collider of a unit: which body part it is and which unit owns it. A breakable part
    /// (e.g. a helmet) has its own hit points and breaks off.
    /// </summary>
    public class HitTriggerAgent : MonoBehaviour
    {
        public BodyType bodyType = BodyType.Chest;
        public bool canBroken;
        public GameObject brokenEffect;

        private Pawn _owner;
        private float _health;

        public Pawn GetOwnerPawn()
        {
            if (_owner == null)
            {
                _owner = GetComponentInParent<Pawn>();
            }
            return _owner;
        }

        public void SetHealth(float health)
        {
            _health = health;
        }

        // The part flies off at the given point and no longer takes hits.
        public void OnBroken(Vector3 position)
        {
            canBroken = false;
            if (brokenEffect != null)
            {
                GameObject effect = PoolUtils.Spawn(brokenEffect, position, Quaternion.identity, EPoolType.Effect);
                PoolUtils.Despawn(effect, 2f, EPoolType.Effect);
            }
            gameObject.SetActive(false);
        }
    }
}
