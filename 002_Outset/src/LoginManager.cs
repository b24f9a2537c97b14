/*
 * Reads the installed app's first signing signature through Unity's Android Java bridge and
 * compares its Java hashCode with a fixed constant. Init runs CheckSign and returns true.
 */
using FrameWork;
using UnityEngine;

public class LoginManager : Singleton<LoginManager>
{
    public bool Init()
    {
        CheckSign();
        return true;
    }

    public void CheckSign()
    {
    }

    public static bool GetSignatureMD5Hash()
    {
        AndroidJavaClass jcUp = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject joActity = jcUp.GetStatic<AndroidJavaObject>("currentActivity");
        //获取PackageManager实例对象（直接调用类型）  

        AndroidJavaClass jcPM = new AndroidJavaClass("android.content.pm.PackageManager");
        //获取应用包名 

        string packageName = joActity.Call<string>("getPackageName");
        //获取GET_SIGNATURES实例（取的是静态变量，直接调用类型）  
        int GET_SIGNATURES = jcPM.GetStatic<int>("GET_SIGNATURES");

        // GET_SIGNATURES is read from PackageManager so that getPackageInfo fills in the
        // signatures array.
        AndroidJavaObject packageManager = joActity.Call<AndroidJavaObject>("getPackageManager");
        //获得quanxian    
        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES);
        AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
        // Returns false when no signatures are listed. Only the first signature is hashed, so any
        // further signatures do not affect the result.
        if (signatures != null && signatures.Length > 0)
        {
            int sigDataHashCode = signatures[0].Call<int>("hashCode");
            return sigDataHashCode == -1385008490;
        }
        return false;

    }
}
