/*
 * A banner carousel that cross-fades the slides in IconObj. The current slide gets a tinted
 * indicator in Icon, and every other slide is faded out and gets a white indicator. It advances on
 * its own every 10 seconds. A press pauses the timer, a horizontal swipe of more than 30 pixels
 * steps forward or back, and a short press on the shown slide opens the store. The 103024 slide is
 * removed at Start and after a matching purchase event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class ScrBarCtrl :MonoBehaviour,IPointerUpHandler,
IPointerDownHandler,IPointerClickHandler,IDragHandler,IDropHandler
{
    /// <summary>
    /// Fetched in Start from the same GameObject, so this component needs a ScrollRect beside it.
    /// </summary>
    ScrollRect sr;    //ScrollRect
    public List<GameObject> IconObj = new List<GameObject>();
    // 当前显示
    int CurShow = 1;
    // 间隔播放时间
    float WaiteTime = 10;
    public Color color;
    public GameObject obj;
    public GameObject jieriobj;
    public List<Image> Icon = new List<Image>();

    private bool IsCanUpdata = true;
    private bool IsCanClick = true;
    public  CanvasGroup group;
    public CanvasGroup groupWeapon;
    float value;
    private bool IsChangeWeapon;
    /// <summary>
    /// Swipe direction recorded during a drag: 0 for none, 1 for next, 2 for previous. OnPointerUp
    /// consumes it and then resets it.
    /// </summary>
    private int cv;
    void Start()
    {
        sr = gameObject.GetComponent<ScrollRect>();
        sr.onValueChanged.AddListener(onValueChanged);

        ChangeShowIcon();
        EventDispatcher.RegEvent(UIEventKeyDef.UI_BUY_WEAPON_SUCCESS, OnBuyWeaponSuccess);
        // Drops the 103024 slide at start when that weapon is already stored, so it is never
        // offered again.
        if (FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(103024) != null)
        {
            Close(jieriobj);
        }
    }

    /// <summary>
    /// options[0] must be a PurchaseItem. A purchase of 103024 removes its slide at runtime.
    /// </summary>
    object[] OnBuyWeaponSuccess(bool hascallback, object[] options)
    {
        Outset.PurchaseItem info = (Outset.PurchaseItem)options[0];
        if (info != null && info.id == 103024)
        {
            Close(jieriobj);
        }
        return null;
    }

    void onValueChanged(Vector2 arg0)
    {
    }
    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_BUY_WEAPON_SUCCESS, OnBuyWeaponSuccess);
    }
    void Update()
    {
        if (IsCanUpdata==false)
        {
            return;
        }
        // CurShow is advanced after the redraw. The slide shown at each tick is therefore the
        // index chosen at the previous tick or by a swipe. With three slides, the index wraps from
        // 2 to 0.
        WaiteTime -= Time.deltaTime;
        if (WaiteTime <= 0)
        {
            WaiteTime = 10;
            ChangeShowIcon();
            CurShow++;
            if (CurShow > IconObj.Count - 1)
            {
                CurShow = 0;
            }
        }
    }
    public void ChangeShowIcon()
    {
        // Indexes Icon by the same positions as IconObj, so the two lists are expected to line up.
        for (int i = 0; i < IconObj.Count; i++)
        {
            if (i == CurShow)
            {
                IconObj[i].GetComponent<CanvasGroup>().DOFade(1, 0.5f);
                Icon[i].color = color;
            }
            else
            {
                IconObj[i].GetComponent<CanvasGroup>().DOFade(0, 0.5f);
                Icon[i].color = Color.white;
            }
        }
    }

    /// <summary>
    /// Besides removing the slide, this hides every indicator image and jumps back to slide 0.
    /// </summary>
    public void Close(GameObject obj)
    {
        if (IconObj.Contains(obj)==true)
        {
            IconObj.Remove(obj);
        }
       
        
        for (int i = 0; i < Icon.Count; i++)
        {
            Icon[i].transform.gameObject.SetActive(false);
        }
        CurShow=0;
        ChangeShowIcon();
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // A rightward swipe moves back, wrapping from 0 to the last slide. A leftward swipe moves
        // forward, wrapping past the end to 0. Either one restarts the 10-second timer.
        if (cv == 2)
        {
            CurShow--;
            if (CurShow < 0)
            {
                CurShow = IconObj.Count - 1;
            }
            ChangeShowIcon();
            WaiteTime = 10;
        }
        if (cv == 1)
        {
            CurShow++;
            if (CurShow > IconObj.Count - 1)
            {
                CurShow = 0;
            }
            ChangeShowIcon();
            WaiteTime = 10;
        }
        cv = 0;

        // The timer still reads exactly 10 only after a swipe. Otherwise the group alpha snaps to
        // 1 when it is above 0.5, and to 0 when it is not.
        if (WaiteTime != 10 )
        {
            group.alpha = group.alpha>0.5f?1:0;
        }
        IsCanUpdata = true;
        IsCanClick = true;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        value = eventData.position.x;
        IsCanUpdata = false;
        // Dragging from slide 0 leaves the group alpha untouched in OnDrag.
        if (CurShow==0)
        {
            IsChangeWeapon = true;
        }
        else
        {
            IsChangeWeapon = false;
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // Opens the store only when obj is active, group is fully transparent and the press was
        // not a drag of more than 50 pixels.
        if (obj.activeSelf && group.alpha==0 && IsCanClick)
        {
            FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS", 2);
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (IconObj.Count==1)
        {
            return;
        }
        // A positive distance means the pointer moved left of where it was pressed.
        if ((value - eventData.position.x)>30)
        {
            cv = 1;
        }
        if ((value - eventData.position.x) < -30)
        {
            cv = 2;
        }


        float ff = Mathf.Abs(value - eventData.position.x);

        if (IsChangeWeapon)
        {
        }
        else
        {
            // Alpha falls by 1 for every 2000 pixels of drag, with a floor of 0.8. A 200-pixel
            // drag gives 0.9, and 400 pixels or more gives 0.8.
            group.alpha = (1 - (ff / 2000) > 0.8f ? 1 - (ff / 2000) : 0.8f);
        }
        // A drag of more than 50 pixels blocks the store click until the pointer is released or
        // dropped.
        if (ff>50)
        {
            IsCanClick = false;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        IsCanClick = true;
    }

}
