/*
 * Popup page that shows the localized name and description of one weapon part, looked up from the
 * weapon and two slot numbers passed in; Closebtn closes it.
 */
using UnityEngine;
using FrameWork;
using Outset;

public class PartInfoPage : PopPageBase
{
    public Label NameText;
    public Label InfoText;

    private WeaponData data;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public override void Init(params object[] options)
    {
        data = (WeaponData)options[0];
        // The part id packs three values into digits: weapon id 12 with options 3 and 4 gives
        // 1234, so each option must stay within 0–9.
        int partid = data.weaponInfo.id * 100 + (int)options[1] * 10 + (int)options[2];
        WeaponPartInfo wpi = DAO<WeaponPartInfo>.GetById(partid);
        NameText.Text = Localization.Instance.GetText(wpi.name);
        InfoText.Text = Localization.Instance.GetText(wpi.desc);
    }

    public void Closebtn()
    {
        Close();
    }

}
