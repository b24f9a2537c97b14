using System;

namespace Outset
{
    /// <summary>
    /// A skill of the AttackAgent: the attack moves it plays in order (Index is the next one), its
    /// damage scale and cool-down.
    /// </summary>
    [Serializable]
    public class HSkillConfig
    {
        [Serializable]
        public class SkillAction
        {
            public string _name;
            [NonSerialized]
            public AttackBase _action;
        }

        public string _name;
        public SkillAction[] _actions = new SkillAction[0];
        public float _damageScale = 1f;
        public float _cdTime;
        [NonSerialized]
        public int Index;
    }
}
