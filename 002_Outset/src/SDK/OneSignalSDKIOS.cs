/*
 * Passes a language code, message, title and delay straight to the native
 * oneSignal_PostNotification function, with no checks or conversion.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

namespace SDK{
	public class OneSignalSDKIOS : OneSignalSDK
	{

		[DllImport("__Internal")]
		private static extern void oneSignal_PostNotification(string lan, string message, string title, long delay);


		public override void PostNotification(string lan, string message, string title, long delay)
		{
			oneSignal_PostNotification(lan, message, title, delay);
		}

	}
}
