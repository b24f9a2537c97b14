/*
 * Forwards GameAnalytics design events, which are logged to the Unity console first, and business
 * events to native functions linked into the iOS app. Arguments are passed unchanged and in order.
 * HoldBreathCount is a public counter that starts at zero and is not used in this class.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

namespace SDK{
	public class GASDKIOS : GASDK
	{

		public int HoldBreathCount =0;


		[DllImport("__Internal")]
		private static extern void gameAnalytics_AddDesignEvents(string eventName, float eventValue);
		
		[DllImport("__Internal")]
		private static extern void gameAnalytics_AddBusinessEvents(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature);


		public override void AddDesignEvents(string eventName, float eventValue)
		{
			Debug.Log("==============="+eventName+"="+eventValue);
			gameAnalytics_AddDesignEvents(eventName, eventValue);
		}



		public override void AddBusinessEvents(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			gameAnalytics_AddBusinessEvents(currency, amount, itemType, itemId, cartType, receipt, signature);
		}
	}
}
