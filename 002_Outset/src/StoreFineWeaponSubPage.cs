using Outset;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Initializes the small and the middle fine-weapon card widgets when the page itself is
/// initialized.
/// </summary>
public class StoreFineWeaponSubPage : WidgetBase {

    public FineWeaponCardWidget cardSmall;

    public FineWeaponCardWidget cardMiddle;
    

    #region IUIPage Impl

    public override void Init(params object[] options) {
        cardSmall.Init();
        cardMiddle.Init();
    }


    #endregion
}
