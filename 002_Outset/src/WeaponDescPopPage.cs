/*
 * Shows the localized name and description of the weapon whose id is passed as options[0]. The
 * same id is used to read the WeaponInfo and the PurchaseItem.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class WeaponDescPopPage : PopPageBase
{
    public Label NameText;
    public Text InfoText;

    // Use this for initialization
    void Start()
    {
        
    }

    public override void Init(params object[] options)
    {
        base.Init(options);
        WeaponInfo xx = DAO<WeaponInfo>.GetById((int)options[0]);

        PurchaseItem pp = DAO<PurchaseItem>.GetById((int)options[0]);

        // Items with unlock_type 3 get "???" and fixed placeholder text instead of table text.
        if (pp.unlock_type != 3)
        {
            NameText.Text = Localization.Instance.GetText(xx.name);
            InfoText.text = Localization.Instance.GetText(xx.desc);
        }
        else
        {
            NameText.Text = "???";
            InfoText.text = "暂时没有数据哟";
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void closebtn()
    {
        Close();
    }
}
