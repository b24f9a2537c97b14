/*
 * Forwards a payment record to native umeng_TracePay, converting the PaySource enum to its int
 * value.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

namespace SDK{
	public class UmengSDKIOS : UmengSDK
	{

		[DllImport("__Internal")]
		private static extern void umeng_TracePay(double cash, int source, double coin);



		public override void TracePay(double cash, PaySource source, double coin)
		{
			umeng_TracePay(cash, (int)source, coin);
		}




	}
}
