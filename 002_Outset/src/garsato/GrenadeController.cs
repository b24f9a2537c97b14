using amazing;
using UnityEngine;

namespace garsato
{
    /// <summary>
    /// A thrown grenade: its light blinks while it flies and it blows up where it lands or when
    /// its fuse runs out.
    /// </summary>
    public class GrenadeController : Explosive
    {
        public GameObject _lightEffect;
        public float fuseTime = 3f;

        private float _throwTime;

        // Throws the grenade towards the position.
        public void Fire(Vector3 position)
        {
            _isActive = true;
            _throwTime = Time.time;
            _boomPosition = position;
            if (_lightEffect != null)
            {
                _lightEffect.SetActive(true);
            }
        }

        void Update()
        {
            if (_isActive && Time.time - _throwTime >= fuseTime)
            {
                _boomPosition = transform.position;
                Boom();
            }
        }

        protected override void Boom()
        {
            if (_lightEffect != null)
            {
                _lightEffect.SetActive(false);
            }
            base.Boom();
        }
    }
}
