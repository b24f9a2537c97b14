/*
 * On cast, marks scan Open and shows the crosshair's red image; CanUse then refuses further use
 * until scan is Close again.
 */
using UnityEngine;
using ACT;
using FrameWork;
public class ArmorPiercing : HSkillRoutine
{
    private int SkillCount;
    private ActionController ac;
    private EquipSkill skill;
    private Scan scan;
    protected override void DoCast ()
    {
        base.DoCast();
        scan = Scan.Open;
        PVEUIManager.Instance.crosshairMng.CS.OpenOrCloseRedImage(true);
    }

    public override bool CanUse()
    {
        return base.CanUse() && scan == Scan.Close;
    }

}
