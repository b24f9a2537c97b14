using System.Collections.Generic;

/// <summary>
/// A player_skill row as the client keeps it; the skill counterpart of WeaponSrvData.
/// </summary>
public class SkillSrvData : WeaponSrvData
{
    /// <summary>
    /// Like WeaponSrvData.InitWithDB, with skill_id in place of weapon_id.
    /// </summary>
    public new void InitWithDB(Dictionary<string, object> data)
    {
        Dictionary<string, object> row = new Dictionary<string, object>(data);
        row["weapon_id"] = data["skill_id"];
        base.InitWithDB(row);
    }
}
