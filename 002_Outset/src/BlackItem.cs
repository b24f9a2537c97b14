/*
 * Fills one stage row: the icon is the sprite in sp whose name equals the stage id, the label is
 * the localized stage name, and cha is shown only when StageManager reports that stage won.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlackItem : MonoBehaviour
{
    public Image BlackIcon;

    public Text BlackName;

    public GameObject cha;

    public List<Transform> tran = new List<Transform>();

    public List<Sprite> sp = new List<Sprite>();


	// Use this for initialization
	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}

    public void refashui(Outset.StageLevel sl)
    {
        // List.Find returns null when no sprite name matches the id, which leaves the Image with
        // no sprite.
        BlackIcon.sprite = sp.Find(p => p.name == sl.id.ToString());
        BlackName.text = Outset.Localization.Instance.GetText(Outset.DAO<Outset.Stage>.GetById(sl.id).name);
        if (FrameWork.Singleton<StageManager>.Instance.IsBlackStageWin(sl.id))
        {
            cha.SetActive(true);
        }
        else
        {
            cha.SetActive(false);
        }
    }

    

}
