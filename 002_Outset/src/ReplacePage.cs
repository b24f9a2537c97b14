/*
 * Pop-up that picks which of two skill slots an item goes to. Init reads an id and a type from its
 * options. For type 1 the two buttons show the icons of the player's primary and secondary skills.
 * A button click sends StorageManager a skill change request for the item with slot 1 or 2, and
 * the icons are redrawn when the request succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class ReplacePage : PopPageBase
{
    private int _id;
    private int _type;

    public Image _leftBtnImage;
    public Image _rightBtnImage;

    public override void Init(params object[] options)
    {
        base.Init(options);

        // options must hold two boxed ints in order, id then type; a missing entry or a value of
        // another type throws here.
        _id = (int)options[0];// id
        _type = (int)options[1];// 1:skill

        RefreshUI();
    }

    public void RefreshUI()
    {
        // Only type 1 redraws the icons; type 2 and any other type leave both images unchanged.
        if (_type == 1)
        {
            _leftBtnImage.overrideSprite = ResUtil.GetItemBigIconById(DAO<Props>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill).icon); ;
            _rightBtnImage.overrideSprite = ResUtil.GetItemBigIconById(DAO<Props>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill).icon); ;
        }
        else if (_type == 2)
        {

        }

    }

    public void LeftBtnClick()
    {
        if(_type == 1)
        {
            // equiped 1 selects the left slot; the icons are redrawn only after the request
            // succeeds, and failures are ignored.
            FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(_id, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, 1, 1,
                () =>
                {
                    RefreshUI();
                },
                (int ec, string em) =>
                {
                }
                );
        }
    }

    public void RightBtnClick()
    {
        if (_type == 1)
        {
            // Same request as LeftBtnClick but with 2, which targets the right slot.
            FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(_id, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, 2, 1,
                () =>
                {
                    RefreshUI();
                },
                (int ec, string em) =>
                {
                }
                );
        }
    }

    public void OnClickClose()
    {
        base.Close();
    }
}
