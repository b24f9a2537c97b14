/*
 * Records that turn a GameObject into plain fields and later rebuild it. PointData is the entry
 * point: Encode stores the local position and Y rotation as two-decimal strings, along with the
 * layer, an optional box collider and the names of the object's scripts. Decode makes a fresh
 * GameObject under a given parent from these fields. ObjNameData restores the name and re-adds
 * scripts by type name, and ColliderData does the same for a BoxCollider.
 */
using System;
using UnityEngine;

public class JObject {
	
}

public class ObjNameData {
	public string objName;
	public string[] scriptName;
	
	
	public bool Encode(GameObject obj)
	{
		objName = obj.name;
		
		// Only MonoBehaviour scripts are listed; Transform, colliders and other built-in
		// components are not, so the collider needs its own record.
		MonoBehaviour[] scripts = obj.GetComponents<MonoBehaviour>();
		int len = scripts.Length;
		scriptName = new string[len];
		for (int i=0;i<len;++i)
		{
			scriptName[i] = scripts[i].GetType().Name;
		}
		return true;
	}
	
	public bool Decode(GameObject obj)
	{
		obj.name = objName;
		for (int i=0;i<scriptName.Length;++i)
		{
			// Type.GetType with a bare name searches only the calling assembly and core library,
			// so other loaded assemblies are searched by short name as well.
			Type type = FindType(scriptName[i]); 
			obj.AddComponent(type);
		}
		return true;
	}
	
	/// <summary>
	/// Tries Type.GetType first, then the first MonoBehaviour subclass with a matching short name
	/// in any loaded assembly, in assembly order; returns null when none matches.
	/// </summary>
	private static Type FindType(string name)
	{
		Type type = Type.GetType(name);
		if (type != null) return type;
		foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
		{
			foreach (Type t in asm.GetTypes())
			{
				if (t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t)) return t;
			}
		}
		return null;
	}
}

public class ColliderData {
	public string sx;
	public string sy;
	public string sz;
	public bool isTrigger;
	
	public bool Encode(GameObject obj)
	{
		BoxCollider box = obj.GetComponent<BoxCollider>();
		Vector3 pa = box.size;
		// Rounded to two decimals, so a size of 1.236 is stored as "1.24" and read back as 1.24.
		sx = String.Format("{0:0.00}",pa.x);
		sy = String.Format("{0:0.00}",pa.y);
		sz = String.Format("{0:0.00}",pa.z);
		isTrigger = box.isTrigger;

		return true;
	}
	
	public bool Decode(GameObject obj)
	{
		BoxCollider box = obj.AddComponent<BoxCollider>();
		if(box)
		{
			box.size = new Vector3((float)Convert.ToDouble(sx),(float)Convert.ToDouble(sy),(float)Convert.ToDouble(sz));
        }
		box.isTrigger = isTrigger;
		return true;
	}
}

public class PointData {
	public ColliderData collData;
	public ObjNameData objData;
	
	public string px;
	public string py;
	public string pz;
	public string ry;
	
	public int layer;
	
	public bool Encode(GameObject obj)
	{
		BoxCollider box = obj.GetComponent<BoxCollider>();
		if(box!=null)
		{
			collData = new ColliderData();
			collData.Encode(obj);
		}
		
		objData = new ObjNameData();
		objData.Encode(obj);
		
		Vector3 pos = obj.transform.localPosition;
		px = String.Format("{0:0.00}",pos.x);
		py = String.Format("{0:0.00}",pos.y);
		pz = String.Format("{0:0.00}",pos.z);
		
		// Only Y rotation is kept; localEulerAngles gives 0 to 360, so -90 is stored as "270.00".
		ry = String.Format("{0:0.00}",obj.transform.localEulerAngles.y);
		
		layer = obj.layer;

		return true;
	}
	
	public GameObject Decode(GameObject parent)
	{
		GameObject obj = new GameObject();
		
		obj.layer = layer;
		if(parent != null)
		{
			// The parent is set before the local values, so they are applied relative to it.
			obj.transform.parent = parent.transform;
		}
        obj.transform.localPosition = new Vector3((float)Convert.ToDouble(px), (float)Convert.ToDouble(py), (float)Convert.ToDouble(pz));
        obj.transform.localRotation = Quaternion.Euler(0.0f, (float)Convert.ToDouble(ry),0.0f);
		obj.transform.localScale = new Vector3(1, 1, 1);
	
		if(collData!=null)
		{
			collData.Decode(obj);
		}
		objData.Decode(obj);
		
		return obj;
	}
}
