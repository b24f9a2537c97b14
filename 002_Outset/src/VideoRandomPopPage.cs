/*
 * Offers a reward video. Init shows the coin row or the Dim row. PlayVideo starts an ad whose
 * callback requests a further advertisement; when that one pays out, the achievements page pops
 * with the gold and gem amounts.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class VideoRandomPopPage : PopPageBase
{
    public Text CoinNum;
    public Text DimNum;
    public Sprite CoinIcon;
    public Sprite DimIcon;
    public Image Coin;
    public Image Dim;
    // Use this for initialization
    public override void Init(params object[] options)

    {
        // options[0] is the coin amount and options[1] the Dim amount. When both are positive, the
        // Dim branch runs last and hides the coin row, so only Dim shows. When both are zero,
        // neither row shows.
        int coin = (int)options[0];
        int dim =  (int)options[1];
        if (coin > 0)
        {
            CoinNum.transform.parent.gameObject.SetActive(true);
            DimNum.transform.parent.gameObject.SetActive(false);
            CoinNum.text = coin.ToString();
            Coin.sprite = CoinIcon;
        }
        else
        {
            CoinNum.transform.parent.gameObject.SetActive(false);
        }
        if (dim>0)
        {
            DimNum.transform.parent.gameObject.SetActive(true);
            CoinNum.transform.parent.gameObject.SetActive(false);
            DimNum.text = dim.ToString();
            Dim.sprite = DimIcon;
        }
        else
        {
            DimNum.transform.parent.gameObject.SetActive(false);
        }

    }

   
	void Start () {
		
	}
    public void PlayVideo()
    {
        Debug.Log("VideoRandomPopPage(PlayVideo)");
        Adunion4Unity.Instance.ShowVideoAd("24");
        // The callback is registered after the ad is requested. Inside it, the page closes right
        // after asking for the follow-up ad, so the achievements page appears on its own later.
        AdVedioCallBack.Instance.SetCallback(()=>{
           FrameWork.Singleton<AdvertisingManager>.Instance.PlayOtherVideoAdvertisiment(AdvertisementType.TaskPageRandom, (AddMoney money) =>
            {
                FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", money.Gold, money.Gem);
            }, null);
            this.Close();
        });
    }

    public override void Close()
    {
        base.Close();
    }
	
}
