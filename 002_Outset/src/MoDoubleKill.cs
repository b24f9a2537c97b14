/*
 * Toggles a mode button between two looks. OnClickMoDoubleTask shows IsOn, whitens the icon,
 * removes the background material and scales to 1.1. CloseDaliyTask reverses these and scales to
 * 0.7. While enabled, the close-click event also applies the off look.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoDoubleKill : MonoBehaviour {

    public Image BG;
    public GameObject IsOn;
    public Material _Material;
    public Color IconWhite;
    public Color IconBlack;
    public Image Icon;

   

    void OnEnable()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick, CloseClick);
    }

    void OnDisable()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick, CloseClick);
    }
    private object[] CloseClick(bool hasCallBack, object[] options) {
        CloseDaliyTask();
        return null;
    }
    public void CloseDaliyTask()
    {
        IsOn.SetActive(false);
        BG.material = _Material;
        Icon.color = IconBlack;
        transform.localScale = Vector3.one * 0.7f;
    }


    public void OnClickMoDoubleTask()
    {

        IsOn.SetActive(true);
        Icon.color = IconWhite;
        BG.material = null;
        transform.localScale = Vector3.one * 1.1f;
    }
}
