/*
 * Logging entry points for debug, colored debug, warning, error and native messages, each taking a
 * format string and arguments. Every method body is empty, so calls produce no output.
 */
namespace Outset
{
	using UnityEngine;
	
	public class Log
	{
		/// <summary>
		/// Color names accepted by the colored D overload.
		/// </summary>
		public enum Color {
			aqua,
			black,
			blue,
			brown,
			cyan,
			darkblue,
			fuchsia,
			green,
			grey,
			lightblue,
			lime,
			magenta,
			maroon,
			navy,
			olive,
			orange,
			purple,
			red,
			silver,
			teal,
			white,
			yellow
		};
		
		public static void D(string fmt, params object[] paras)
		{
		}
		public static void D(Color color, string fmt, params object[] paras)
		{
		}
		public static void W(string fmt, params object[] paras)
		{
		}
		public static void E(string fmt, params object[] paras)
		{
		}

		public static void Debug(string color, string fmt, params object[] paras)
		{
		}

		public static void Native(string fmt, params object[] paras)
		{
		}
	}
}
