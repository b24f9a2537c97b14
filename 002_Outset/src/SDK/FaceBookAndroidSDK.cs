/*
 * Forwards a Facebook share of a URL to the native FaceBookSDK class through one static JNI call.
 */
using UnityEngine;

namespace SDK
{
    public class FaceBookAndroidSDK : FaceBookSDK
    {
        private AndroidJavaClass faceBook = new AndroidJavaClass(SDKConstKey.PACKAGENAME + ".FaceBookSDK");

        public override void Share(string url)
        {
            Debug.Log("Uninty facebook share:" + url);
            faceBook.CallStatic("Share", url);
        }
    }
}
