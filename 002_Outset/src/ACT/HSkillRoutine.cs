using Outset;
using UnityEngine;

namespace ACT
{
    /// <summary>
    /// A skill a unit carries: cast it, it works for its duration, then it cools down before it
    /// can be cast again. Skills with their own effect refine DoCast and OnFinish.
    /// </summary>
    public class HSkillRoutine : MonoBehaviour
    {
        public int _id;
        public int _skillType;
        public float _damageRange;
        public float _damageratio;

        protected AIAgent _owner;
        protected SkillBase _config;
        protected GameObject _target;
        protected float _duration;
        protected float _coolDown;
        private bool _casting;
        private float _castTime;
        private float _readyTime;

        public SkillType SType
        {
            get { return (SkillType)_skillType; }
        }

        public float Duration
        {
            get { return _duration; }
        }

        public float CoolDown
        {
            get { return _coolDown; }
        }

        /// <summary>
        /// Takes the skill's row; power scales the damage, cdFactor shortens the cool-down (0.2
        /// makes it a fifth shorter). The first cast waits for the initial cool-down.
        /// </summary>
        public void Init(AIAgent owner, SkillBase config, float power, float cdFactor)
        {
            _owner = owner;
            _config = config;
            _id = config.id;
            _skillType = config.type;
            _duration = config.fDuration;
            _coolDown = config.fCoolDown * (1f - cdFactor);
            _damageRange = config.fSkillDamageRange;
            _damageratio = owner.IsLocalPlayer ? config.fPlayerSkillFactor * (1f + power) : config.fEnemySkillFactor * (1f + power);
            _readyTime = Time.time + config.fInitCoolDown;
        }

        public virtual bool CanUse()
        {
            return !_casting && Time.time >= _readyTime;
        }

        public void Cast(GameObject target)
        {
            _target = target;
            _casting = true;
            _castTime = Time.time;
            _readyTime = Time.time + _coolDown;
            gameObject.SetActive(true);
            DoCast();
        }

        protected virtual void DoCast()
        {
        }

        protected virtual void OnFinish()
        {
        }

        protected virtual void Update()
        {
            if (_casting && Time.time - _castTime >= _duration)
            {
                _casting = false;
                OnFinish();
            }
        }
    }
}
