namespace Outset
{
    /// <summary>
    /// Configured damage scale and cool-down of a skill, by skill name.
    /// </summary>
    public class SkillData
    {
        public float damageScale;
        public float cdTime;
    }
}
