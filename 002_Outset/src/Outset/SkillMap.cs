using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// The skill lists of an AttackAgent, one per skill level.
    /// </summary>
    [Serializable]
    public class SkillMap
    {
        public List<SkillSetList> _skillList = new List<SkillSetList>();
    }
}
