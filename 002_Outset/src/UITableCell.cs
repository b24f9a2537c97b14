/*
 * Base for table cells whose subclasses override Init and Refresh; CellPadding holds four edge
 * margins.
 */
using UnityEngine;

public class UITableCell : MonoBehaviour
{

	public virtual void Init(){

	}

	public virtual void Refresh(params object[] options){
	}
}

[System.Serializable]
public class CellPadding
{
	public float Left;
	public float Right;
	public float Top;
	public float Bottom; 
}
