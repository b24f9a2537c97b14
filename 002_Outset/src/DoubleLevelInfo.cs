/*
 * Makes the widget visible when a survival-mode event fires. Init registers InitDoubleLevelInfo on
 * the dispatcher, and the handler calls RefreshUI, which only activates the GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoubleLevelInfo : WidgetBase
{
    public Text                 TitleText;                    //题目
    public Text                 CrrentLevel;                  //当前关卡
    public Text                 Level;                        //关卡难度
    public Text                 EticPower;                    //耗体力
    public Text                 TaskDesText;                  //关卡描述
    public Text                 Award;                        //奖励

    public Button               LeftArrow;                    //左切换类别
    public Button               RightArrow;                   //右切换类别
    public Button               StartButton;                  //开始战斗按钮
    public Button               DownLoad;                     //下载按钮
    public Slider               DownLodingSlider;             //下载进度条
    public Text                 CurrentDownLodingNum;         //当前下载进度

    public DoubleLevelInfo()
    {
    }

    public override void Init(params  object[] options)
    {
        // Each Init call registers the handler again.
        DoubleLevelInfoEvent();
    }
        
        
    //注册事件
    public void DoubleLevelInfoEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_urvivalModePage_MoDoubleLevelInfo, new EventDispatcher.OnEvent(InitDoubleLevelInfo));
    }

    /// <summary>
    /// The handler ignores hasCallBack and its options and returns null, so the dispatcher gets no
    /// result from it.
    /// </summary>
    private object[] InitDoubleLevelInfo(bool hasCallBack, params object[] options)
    {
        RefreshUI();
        return null;
    }

    public void RefreshUI()
    {
        gameObject.SetActive(true);   
    }


}
