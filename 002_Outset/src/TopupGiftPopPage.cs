/*
 * A top-up gift pop-up. Awake hides its content, loading image and both buttons. Start then shows
 * only the loading image. The close button closes the page through PopPageBase.Close, and
 * OnDestroy goes through ClearTask.
 */
using UnityEngine;
using Outset;
using UnityEngine.UI;

public class TopupGiftPopPage : PopPageBase
{
    public Image _imgContent;
    public Image _imgLoad;
    public Button _btnClose;
    public Button _btnBuy;

    int _taskId;

	void Awake ()
	{
        _imgLoad.gameObject.SetActive(false);
	    _imgContent.gameObject.SetActive(false);
        _btnClose.gameObject.SetActive(false);
        _btnBuy.gameObject.SetActive(false);
	}
	
	void Start () 
    {
	    Refresh();
	}

    void OnDestroy()
    {
        ClearTask();
    }

    void Refresh()
    {
        _imgLoad.gameObject.SetActive(true);
    }

    void ClearTask()
    {
        // Only a positive id counts as an outstanding task. Zero, the default, means none.
        if (_taskId > 0)
        {
        }
    }

    public void OnClickGo()
    {
        
    }

    public void OnClickClose()
    {
        Close();
    }
}
