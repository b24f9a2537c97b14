/*
 * Keeps a static path-to-index map; Reg finds the GameObject by path and checks that map.
 */
using System.Collections.Generic;
using UnityEngine;

public class SiblingIndexManager : MonoBehaviour
	{
		static Dictionary<string, int> _idxDic = new Dictionary<string, int>();
		
		public static void Reg(string path, int index)
		{
			GameObject go = GameObject.Find (path);
			if (go != null && _idxDic.ContainsKey (path)) {
				return;
			}
		}
	}
