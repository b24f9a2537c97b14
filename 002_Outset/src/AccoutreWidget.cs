/*
 * A slot widget for one equipment or weapon entry. Init stores the slot index and click callback,
 * reads the optional attach argument according to accoutreType, and then picks the slot icon. The
 * click handler reports the stored index back through the callback. The other public methods
 * update the level text and the selection frame. The material text shows "owned/needed", using the
 * counts held in the private fields behind MaterialCount and NeedCount.
 */
using UnityEngine;
using Outset;
using UnityEngine.UI;

public class AccoutreWidget : MonoBehaviour
{
    /// <summary>
    /// Decides how Init reads attach[0] and which icon source InitIcon uses.
    /// </summary>
    public AccoutreType accoutreType = AccoutreType.equip;
    public Image _selectImg;
    public Text _txt;
    public Image _bgImg;

    //种类背景颜色
    public Image _bg1Img;
    //种类图片
    public Image _iconImg;
    //种类等级
    public Text _curlv;
    //选中种类等级
    public Text _selectCurlv;
    int _idx;
    Props _prop;
    /// <summary>
    /// Invoked with _idx only, so the receiver identifies the slot by its position.
    /// </summary>
    AccoutreWidgetClick _delegate;
    int _materialCnt;
    int _needCnt;
    WeaponType _type;
    RoleType _roletype;

    public Props PropData
    {
        get { return _prop; }
    }

    public int MaterialCount
    {
        get { return _materialCnt; }
    }

    public int NeedCount
    {
        get { return _needCnt; }
    }

    void Awake()
    {

    }

    /// <summary>
    /// For weapons, attach[0] must be a WeaponType and is cast with no length check. For equipment,
    /// attach is optional; without it, _roletype keeps its default value. InitIcon runs last
    /// because it depends on both _idx and the type read here.
    /// </summary>
    public void Init(int idx, AccoutreWidgetClick clickCallback, params object[] attach)
    {
        _idx = idx;
        _delegate = clickCallback;
        if (accoutreType == AccoutreType.weapon)
        {
            _type = (WeaponType)attach[0];
        }

        if (accoutreType == AccoutreType.equip)
        {
            if (attach != null && attach.Length > 0)
            {
                _roletype = (RoleType)attach[0];
            }

        }

        InitIcon();
    }

    public void Refreshcurlv(int lv)
    {
        _curlv.text = lv.ToString();
    }

    private void InitIcon()
    {
        if (_iconImg != null)
        {
            if (accoutreType == AccoutreType.equip)
            {
                // Lansquenet equipment icons start six numbers further on. Slot 0 loads "equip_06"
                // instead of "equip_01", since {0:00} pads the number to two digits.
                if (_roletype == RoleType.Lansquenet)
                {
                    _iconImg.overrideSprite = ResUtil.GetPropIconByIconName(string.Format("equip_{0:00}", _idx + 6));
                }
                else
                {
                    _iconImg.overrideSprite = ResUtil.GetPropIconByIconName(string.Format("equip_{0:00}", _idx + 1));
                }

            }
            else if (accoutreType == AccoutreType.weapon)
            {
                _iconImg.overrideSprite = ResUtil.GetWeaponWidgetIcon(_type, _idx + 1);
            }
            // Resizes the image to the chosen sprite, so the icon size follows the art rather than
            // the layout.
            _iconImg.SetNativeSize();
        }
    }

    /// <summary>
    /// Does nothing when no callback was passed to Init.
    /// </summary>
    private void OnClick()
    {
        if (_delegate != null)
        {
            _delegate(_idx);
        }
    }

    public void SwitchState(bool bSelect)
    {
        if (_selectImg != null)
        {
            if (bSelect)
                _selectImg.gameObject.SetActive(true);
            else
                _selectImg.gameObject.SetActive(false);
        }
    }

    private void RefreshText()
    {
        if (_txt != null)
        {
            _txt.gameObject.SetActive(true);
            _txt.text = string.Format("{0}/{1}", _materialCnt, _needCnt);
            // Reaching the needed count exactly counts as enough: 5/5 gets the custom colour,
            // while 4/5 turns red.
            if (_materialCnt >= _needCnt)
            {
                _txt.color = new Color(1.0f, 0.47843137254901960784313725490196f, 0.0078431372549019607843137254901961f);
            }
            else
            {
                _txt.color = Color.red;
            }
        }
    }
}
