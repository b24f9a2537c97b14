/*
 * Declares a binding to the native function signature_hmac in the library rasign, which returns a
 * string.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class NativeDllImport {

	[System.Runtime.InteropServices.DllImportAttribute("rasign", EntryPoint="signature_hmac")]
	public static extern string signature_hmac(int method_id, int key_id, string url, uint timestamp, string data);
}
