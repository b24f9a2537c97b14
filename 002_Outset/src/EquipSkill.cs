/*
 * Counts charges of one skill, split into an original stock and picked-up extras that are spent
 * first.
 */
using UnityEngine;

public class EquipSkill
{
    public EquipSkill(int st, int sid, int count = 99, int picked = 0)
    {
        skillType = st;
        skillId = sid;
        OriginCount = count;
        PickedCount = picked;
        RealUsedCount = 0;
        UsedCount = 0;
    }

    public int skillType;
    public string icon;
    public int skillId;
    public int SkillWeight {
        get;
        set;
    }
    public int OriginCount
    {
        get;
        private set;
    }
    public int Count {
        get {
            // The total is originals plus picked, e.g. 99 + 2 gives 101.
            return OriginCount + PickedCount;
        }
    }
    public int UsedCount
    {
        get;
        private set;
    }
    public int RealUsedCount {
        get;
        private set;
    }
    public int PickedCount
    {
        get;
        private set;
    }

    public void Consume() {
        // With Origin 99 and Picked 2, three calls leave Picked 0, Origin 98, RealUsed 1 and Used
        // 3. There is no lower bound, so consuming at zero goes negative.
        UsedCount += 1;

        if (PickedCount > 0) {
            PickedCount -= 1;
        } else {
            OriginCount -= 1;
            RealUsedCount += 1;
        }
    }
    public void Pick()
    {
        PickedCount += 1;
    }
}
