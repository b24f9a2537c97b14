using UnityEngine;

namespace SDK
{
    /// <summary>
    /// Umeng payment statistics; this class is the Android one, UmengSDKIOS overrides it.
    /// </summary>
    public class UmengSDK
    {
        public virtual void TracePay(double cash, PaySource source, double coin)
        {
            using (AndroidJavaClass umeng = new AndroidJavaClass(SDKConstKey.PACKAGENAME + ".UmengSDK"))
            {
                umeng.CallStatic("TracePay", cash, (int)source, coin);
            }
        }
    }
}
