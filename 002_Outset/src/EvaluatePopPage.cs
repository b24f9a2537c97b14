/*
 * Popup in which SetXing highlights images up to an index, and EvaluateGame opens email for an
 * index of 2 or less, or the app market otherwise, then closes.
 */
using UnityEngine;
using UnityEngine.UI;
using SDK;

public class EvaluatePopPage : PopPageBase {

    public Image[] images;

    private int index;

    public Color color=Color.yellow;

    private void Start()
    {
        SetXing(4);
    }


    private void Update () {
    }

    public override void Close()
    {
        base.Close();
    }

    public void EvaluateGame()
    {
        if (index<=2)
        {
            SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OpenEmail();
        }
        else
        {
            SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OpenAPPMarket();
        }
          Close();
    }

    /// <summary>
    /// With value 2, images 0 to 2 take color and the rest turn white; Start passes 4, which
    /// highlights indices 0 to 4.
    /// </summary>
    public void SetXing(int value)
    {
        for (int m = 0; m < images.Length; m++)
        {
            if (m <=value)
            {
                images[m].color = color;
            }
            else
            {
                images[m].color = Color.white;
            }
        }
        index = value;
    }
}
