/*
 * Picks skills for an AI-controlled ActionController. Awake precomputes squared distance bounds
 * for every slot of every SkillMap list. It also links each slot to the HSkillConfig of the same
 * name and each config action to the AttackBase child of the same name. Init selects the map's
 * first list and initialises the attack bases. BeginSelcetor arms a callback, and UpdateSkill then
 * picks the usable in-range skill with the highest random roll and pauses until the next
 * BeginSelcetor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace Outset
{
    [System.Serializable]
    public class AttackAgent : HObject, HLAgent
    {
        protected ActionController _acOwner;

        protected Transform _cacheTranform;

        protected SkillSetList _currentSkillList;

        protected bool _pause = false;

        protected bool _inState = false;

        protected AttackBase[] _attackBases;

        public int SkillLevel { get; set; }
        
        public HSkillConfig[] _skillConfigs;

        public SkillMap _skillMap;

        public GameObject _attackRoot;

        //根据技能名称获取技能
        public HSkillConfig GetSkillByName(string sname)
        {
            // Searches only the current list and returns the first match, or null.
            for (int i = 0; i < _currentSkillList._skillSet.Length; i++)
            {
                if (_currentSkillList._skillSet[i]._skillName== sname)
                {
                    return _currentSkillList._skillSet[i].SkillConfig;
                }
            }
            return null;
        }

        //读取技能配置
        public void LoadConfig (Dictionary<string,SkillData> skillConfig)
        {
            // Slots whose names are missing from the table keep their damage scale and cooldown.
            for (int i = 0; i < _currentSkillList._skillSet.Length; i++)
            {
                string name = _currentSkillList._skillSet[i]._skillName;
                HSkillConfig conf = _currentSkillList._skillSet[i].SkillConfig;
                SkillData data;
                if (!skillConfig.TryGetValue(name,out data))
                {
                    continue;
                }
                conf._damageScale = data.damageScale;
                conf._cdTime = data.cdTime;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _attackBases = _attackRoot.GetComponentsInChildren<AttackBase>();
            for (int i = 0; i < _skillMap._skillList.Count; i++)
            {
                SkillSetList ssl = _skillMap._skillList[i];
                for (int j = 0; j < ssl._skillSet.Length; j++)
                {
                    SkillSet ss = ssl._skillSet[j];
                    // Squared bounds let UpdateSkill compare against sqrMagnitude without a square
                    // root; for example, 2 to 5 becomes 4 to 25.
                    ss.SkillMinSqrt = ss._skillDisMin * ss._skillDisMin;
                    ss.SkillMaxSqrt = ss._skillDisMax * ss._skillDisMax;
                    // When several configs share the slot's name, the last one is kept, and
                    // InitSkill runs once per match.
                    for (int k = 0; k < _skillConfigs.Length; k++)
                    {
                        if (_skillConfigs[k]._name == ss._skillName)
                        {
                            ss.SkillConfig = _skillConfigs[k];
                            InitSkill(ss.SkillConfig);
                        }
                    }
                }
            }
        }

        protected void InitSkill(HSkillConfig hsc)
        {
            for (int i = 0; i < hsc._actions.Length; i++)
            {
                for (int j = 0; j < _attackBases.Length; j++)
                {
                    // The last AttackBase with a matching name wins; actions with no match keep
                    // their previous _action.
                    if (hsc._actions[i]._name == _attackBases[j]._name)
                    {
                        hsc._actions[i]._action = _attackBases[j];
                    }
                }
            }
        }

        public void Init(HObject owner)
        {
            _acOwner = owner as ActionController;
            // Needs Awake to have filled _attackBases and the map to hold at least one list.
            _currentSkillList = _skillMap._skillList[0];
            for (int i = 0; i < _attackBases.Length; i++)
            {
                _attackBases[i].Init(_acOwner._aiAgent);
            }
        }

        public void BeginSelcetor(Function_CallBack callback)
        {
            _pause = false;
            _callBack = callback;
            _inState = true;
        }
        

        private Function_CallBack _callBack;

        public delegate void Function_CallBack(HSkillConfig hsc);

        /// <summary>
        /// Acts only after BeginSelcetor and stops after a pick until BeginSelcetor runs again.
        /// Each candidate must have CanUse set and a squared distance to the target within its
        /// bounds, and it gets a random roll between 0 and its _weight. The highest roll wins, and
        /// ties keep the earlier slot. Example: weights 10 and 30 could roll 7 and 4, so the first
        /// slot wins.
        /// </summary>
        public void UpdateSkill()
        {
            if (!_pause && _inState)
            {
                Vector3 vec = (_acOwner.cachedTr.position - _acOwner._aiAgent.Target.cachedTr.position);

                float sqrtMagnitude;

                sqrtMagnitude = vec.sqrMagnitude;
                // Starting below 0 means a roll of 0 still wins, so a skill is picked whenever any
                // qualifies.
                float pro = -0.1f;
                int index = -1;
                for (int i = 0; i < _currentSkillList._skillSet.Length; i++)
                {
                    if (_currentSkillList._skillSet[i].CanUse &&
                        sqrtMagnitude >= _currentSkillList._skillSet[i].SkillMinSqrt &&
                        sqrtMagnitude <= _currentSkillList._skillSet[i].SkillMaxSqrt)
                    {
                        float weight = UnityEngine.Random.Range(0, _currentSkillList._skillSet[i]._weight);
                        if (weight > pro)
                        {
                            index = i;
                            pro = weight;
                        }
                    }
                }
                if (index != -1)
                {
                    _pause = true;
                    // Index is reset to 0 before the config goes to the callback.
                    _currentSkillList._skillSet[index].SkillConfig.Index = 0;
                    _callBack(_currentSkillList._skillSet[index].SkillConfig);
                }
            }
        }
    }
}
