/*
 * Decides whether the local player's first weapon skill may be used, based on its type and sp.
 */
using UnityEngine;
using Outset;
using FrameWork;

public class BattleUtil : MonoBehaviour {

    public static bool checkEnergy(AIAgent agent)
    {
        int weaponId = 0;
        SkillType stype = SkillType.NONE;
        bool isCanclick = false;
        // Non-local agents get false. The skill and sp come from ActorManager's local player, and
        // only Lightning with sp of at least 500 or RPG with sp of at least 10000 passes.
        if (agent.IsLocalPlayer)
        {
            var player = (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase);
            weaponId = player._weaponManager.WeaponSkills[0]._id;
            stype = player._weaponManager.WeaponSkills[0].SType;

            if (stype == SkillType.Lightning && (player).AcOwner.ConfigData.sp >= 500)
            {
                isCanclick = true;
            }
            if (stype == SkillType.RPG && (player).AcOwner.ConfigData.sp >= 10000)
            {
                isCanclick = true;
            }
        }
        return isCanclick;
    }
}
