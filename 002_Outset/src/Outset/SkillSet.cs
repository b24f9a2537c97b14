using System;

namespace Outset
{
    /// <summary>
    /// A skill choice: usable between its min and max distance to the target (kept squared too),
    /// picked by a random roll up to its weight.
    /// </summary>
    [Serializable]
    public class SkillSet
    {
        public string _skillName;
        public float _skillDisMin;
        public float _skillDisMax;
        public float _weight = 1f;
        public bool CanUse = true;
        [NonSerialized]
        public HSkillConfig SkillConfig;
        [NonSerialized]
        public float SkillMinSqrt;
        [NonSerialized]
        public float SkillMaxSqrt;
    }
}
