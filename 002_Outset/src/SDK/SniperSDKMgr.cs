/*
 * A lazily created singleton that owns one instance of each SDK wrapper, plus the GA and Adjust
 * statistics managers. Its properties are null until InitALLSDK runs. That method makes sure a
 * UACommunication GameObject exists, constructs every wrapper, initializes only the AdMob one, and
 * returns an AsyncLoadProcess already marked complete.
 */
using FrameWork;
using UnityEngine;
 
namespace SDK
{
public class SniperSDKMgr
{
 
    private static SniperSDKMgr instance;

    public AdjustSDK MyAdjustSDK { get; private set; }
    public AdmobSDK MyAdmobSDK{get;private set;}
    public FaceBookSDK MyFBSDK { get; private set; }
    public GASDK MyGASDK { get; private set; }
	public BillingSDK MyGoogleBillingSDK { get; private set; }
    public OneSignalSDK MyOneSignalSDK { get; private set; }
    public UmengSDK MyUmengSDK { get; private set; }

	/// <summary>
	/// Asks the billing wrapper on every read. It throws if InitALLSDK has not run, because
	/// MyGoogleBillingSDK is still null.
	/// </summary>
	public bool IsLogin
	{
		get
		{
			return MyGoogleBillingSDK.IsLogined();
		}
		
	}

    /// <summary>
    /// 统计数据GA
    /// </summary>
    public GAManager gaManager { get; private set; }

    /// <summary>
    /// 统计数据Ad
    /// </summary>
    public AdjustManager adjustManager { get; private set; }

    /// <summary>
    /// 实例化SDK //  获取SDK
    /// </summary>
    /// <returns></returns>
    public static SniperSDKMgr GetInstance()
    {
        if (instance == null)
        {
            instance = new SniperSDKMgr();
        }
        return instance;
    }


    /// <summary>
    /// 初始化SDK配置
    /// </summary>
    /// <returns></returns>
    public AsyncLoadProcess InitALLSDK()
    {
        AsyncLoadProcess process = new AsyncLoadProcess();

        // The lookup by name keeps a repeated InitALLSDK call from adding a second UACommunication
        // object. The wrappers below are still recreated on each call.
        if (GameObject.Find("UACommunication") == null)
        {
            GameObject uaObject = new GameObject("UACommunication");
            uaObject.AddComponent<UACommunication>();
        }

            // The concrete types constructed are the Android wrappers and GoogleBillingSDK, and
            // none of the iOS classes in this namespace.
            MyAdjustSDK = new AdjustAndroidSDK();
        
            MyAdmobSDK = new AdmobAndroidSDK();
            MyAdmobSDK.InitializeSDK();

            MyFBSDK = new FaceBookAndroidSDK();
            
            MyGASDK = new GAAndroidSDK();
             
            MyOneSignalSDK = new OneSignalAndroidSDK();

            MyUmengSDK = new UmengSDK();

			MyGoogleBillingSDK = new GoogleBillingSDK();


            gaManager = new GAManager();
            adjustManager = new AdjustManager();

        // All work is synchronous, so the process is complete before the caller receives it.
        process.SetComplete();
        return process;
    }
}
}
