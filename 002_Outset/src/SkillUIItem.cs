/*
 * Drives one skill or off-hand item button. Init stores the controller, formats the count through
 * UpdateSkillItem, then loads the SkillBase for skillId to cache its type and look up its icon.
 * UpdateSkillItem shows the origin count plus a red picked-up bonus when PickedCount is positive.
 * It plays the effect on a Consume, except for skill type 1 or id 4. It greys the icon and hides
 * XZ when skill.Count is zero or below, or when the text equals Count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Outset;

/// <summary>
/// 技能解锁、副手槽道具使用按钮
/// </summary>
public class SkillUIItem : MonoBehaviour {

    public int skillId;
    public CoolDownController cooldownController;
    public Text countText;
    public Image icon;
    public ParticleSystem effect;
    private Button _button;
    private string iconName;
    private BattleControl control;
    private int Count;
    public ParticleSystem Propeffect;
    public Image XZ;
    private int skilltype;
    void Awake()
    {
        _button = gameObject.GetComponent<Button>();
    }
    //锁定按键
    public void LockButton()
    {
        _button.enabled = false;
    }
    //解锁按键
    public void UnLockButton()
    {
        _button.enabled = true;
    }
    //初始化技能类型
    public void Init(EquipSkill skill, BattleControl ctl)
    {
        control = ctl;
        //判断原始数量
        if (skill.OriginCount == 0 && skill.PickedCount > 0)
        {
            UpdateSkillItem(skill, ItemOpType.Pickup);
        }
        else
        {
            UpdateSkillItem(skill, ItemOpType.Init);
        }
        //配置技能id、图标
        skillId = skill.skillId;
        SkillBase skillBase = DAO<SkillBase>.GetById(skillId);
        iconName = skillBase.szIconName;
        skilltype = skillBase.type;
        Sprite sp = null;
        // If iconName is not in IconMap the icon keeps its current sprite.
        if (control.IconMap.TryGetValue(iconName, out sp))
        {
            icon.sprite = sp;
        }
    }

    public void UpdateSkillItem(EquipSkill skill, ItemOpType type)
    {
        if (skill.PickedCount>0)
        {
            // Uses Unity rich text: OriginCount 2 and PickedCount 1 show "2" followed by a red
            // "+1".
            countText.text = string.Format("{0} <color='red'>+{1}</color>", skill.OriginCount, skill.PickedCount);
        }
        else
        {
            countText.text = string.Format("{0}", skill.Count);
        }
        if (type == ItemOpType.Consume && skilltype != 1 && skill.skillId != 4)
        {
            effect.Play();
        }
        if (countText.text == Count.ToString() || skill.Count <= 0)
        {
            icon.color = Color.gray;
            XZ.gameObject.SetActive(false);
        }
    }
}
