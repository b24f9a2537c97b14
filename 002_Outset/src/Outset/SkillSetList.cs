using System;

namespace Outset
{
    /// <summary>
    /// The skills to choose from at one skill level.
    /// </summary>
    [Serializable]
    public class SkillSetList
    {
        public SkillSet[] _skillSet = new SkillSet[0];
    }
}
