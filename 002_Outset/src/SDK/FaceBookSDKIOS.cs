/*
 * Logs a share URL, then passes it to the native facebook_Share function, without waiting for any
 * result.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

namespace SDK{
	public class FaceBookSDKIOS : FaceBookSDK
    {

		[DllImport("__Internal")]
		private static extern void facebook_Share(string url);
		
        public override void Share(string url)
		{
			Debug.Log("Uninty facebook share:"+ url);
			facebook_Share(url);
			
		}
	}
}
