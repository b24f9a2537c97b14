/*
 * Fills a scrolling grid with one Weaponshow item per entry in StorageManager.weaponDict each time
 * the page is enabled, and destroys those items when the page is disabled or closed. Selection
 * goes through the clickweapon event, which marks the child at the given index as picked and
 * clears the rest. Other code can set the static pos and IsChangeWeapon to request a selection
 * before the page opens; OnEnable replays that request once after building the items. Closing
 * sends -1 to SurvivalLeftCtrl so that it turns every highlight off.
 */
using DG.Tweening;
using LitJson;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI;

public class StageWeaponPage : MonoBehaviour {

    public GameObject WeaponShow;
    public RectTransform Content;
    public GridLayoutGroup glp;
    public ScrollRect sr;    
    public Image CloseImage;
    public Sprite[] sprite;
    public SurvivalModePage sm;
    private int height;
    public static int pos = -1;
    public static bool IsChangeWeapon = false;
    public Transform trans;
    public float n;
	// Use this for initialization
	void Awake ()
	{
	    // Content's starting height is read once, so each Init sizes the grid from the same base
	    // instead of from its own previous result.
	    height = (int) Content.sizeDelta.y;
	}

    void Start () {
    }

    void OnEnable () {
        Init();
        EventDispatcher.RegEvent("clickweapon",clickweapon); 
        EventDispatcher.RegEvent("CloseStageWeapon", CloseStageWeapon);
        EventDispatcher.RegEvent("CloseStageWeaponBtn",CloseBtn);
        if (IsChangeWeapon)
        {
            EventDispatcher.SendEvent("clickweapon",pos);
            IsChangeWeapon = false;
        }
    }   

    void OnDisable()
    {
        EventDispatcher.UnRegEvent("clickweapon", clickweapon);
        EventDispatcher.UnRegEvent("CloseStageWeaponBtn",CloseBtn);
        EventDispatcher.UnRegEvent("CloseStageWeapon", CloseStageWeapon);
        for (int i = 0; i < Content.transform.childCount; i++) {
            Destroy(Content.transform.GetChild(i).gameObject);
        }
    }

    //初始化武器。
    public void Init() {
        
        foreach (var keyValuePair in FrameWork.Singleton<StorageManager>.Instance.weaponDict) {
            GameObject go = Instantiate(WeaponShow);
            go.transform.SetParent(Content);
            go.transform.localScale = Vector3.one;
            // This local pos hides the static pos field; z is set to 0 after reparenting so the
            // item sits at depth 0 under Content.
            Vector3 pos = ((RectTransform) go.GetComponent<RectTransform>()).localPosition;
            pos.z = 0;
            ((RectTransform) go.GetComponent<RectTransform>()).localPosition = pos;
            go.GetComponent<Weaponshow>().init(keyValuePair.Value);
        }
        // The item count is rounded up to an even number for two items per row. The height is then
        // rows × height/2 plus 25 per row, in integer math. Example: 5 weapons with a base height
        // of 400 give row 6, so 3 × 200 + 150/2 = 675.
        int row = 0;
        if(FrameWork.Singleton<StorageManager>.Instance.weaponDict.Count%2==0)
            row = FrameWork.Singleton<StorageManager>.Instance.weaponDict.Count;
        else
        {
            row = FrameWork.Singleton<StorageManager>.Instance.weaponDict.Count+1;
        }
        Content.sizeDelta = new Vector2(Content.sizeDelta.x,
            (row)/2 * (height/2) + 25*(row)/2);
            
    }

    void Update () {
		            
	}

     object[] CloseBtn(bool hasCallback, object[] options)
     {
         for (int i = 0; i < Content.transform.childCount; i++) {
             Destroy(Content.transform.GetChild(i).gameObject);
         }
         gameObject.SetActive(false);
         EventDispatcher.SendEvent("SurvivalLeftCtrl", -1);
         return null;
     }


     public void close()
     {
         // The panel slides to sm.MoveX over sm.MoveTime, and its items are destroyed and the page
         // hidden only when the tween completes. The -1 highlight event goes out at once.
         trans.DOLocalMoveX(sm.MoveX, sm.MoveTime).OnComplete(delegate
         {
             for (int i = 0; i < Content.transform.childCount; i++)
             {
                 Destroy(Content.transform.GetChild(i).gameObject);
             }

             gameObject.SetActive(false);
         });
        
         EventDispatcher.SendEvent("SurvivalLeftCtrl", -1);
     }
    object[] CloseStageWeapon(bool hasCallback, object[] options) {
        close();
        return null;
    }


    /// <summary>
    /// options[0] is a child index in weaponDict enumeration order, the order Init created the
    /// items in; only that child gets IsPitchOn, and every child redraws.
    /// </summary>
    object[] clickweapon(bool hasCallback, object[] options) {
        for (int i = 0; i < Content.childCount; i++) {
            if (i == (int)options[0]) {
                Content.GetChild(i).GetComponent<Weaponshow>().IsPitchOn = true;
            }
            else {
                Content.GetChild(i).GetComponent<Weaponshow>().IsPitchOn = false;
            }
            Content.GetChild(i).GetComponent<Weaponshow>().RefreshUi();
        }

        return null;
    }
}
