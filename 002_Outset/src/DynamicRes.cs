/*
 * Abstract base for one downloadable resource. It holds the resource's version, name, hash, total
 * size, amount downloaded so far, a download task id and a status code. Subclasses decide whether
 * the resource is new, fetch it from a CDN base address and extract it.
 */
using UnityEngine;

public abstract class DynamicRes
{

	/// <summary>
	/// With no initializer this is 0, the same value a new object's status field starts with.
	/// </summary>
	public static int STATUS_INIT;
	public static int STATUS_DOWNLOADED = 1;
	public static int STATUS_EXTRACTED = 2;
	public static int STATUS_DOWN_FAILED = 10;


	protected string ver;
	protected string name;
	protected string md5;
	protected double size;
	protected double downloaded;
	protected int downTaskId;
	protected int status;


	public DynamicRes(string ver,string name,string md5,double size)
	{
		this.ver = ver;
		this.name = name;
		this.md5 = md5;
		this.size = size;
	}

	public string Name{ get{ return this.name; }}
	public double Size{ get{ return this.size;  }}
	public double Downloaded{ get{ return this.downloaded; }}
	public int Status{ get{ return this.status;}}

	public abstract bool IsNew();
	public abstract void Download(string cdnBase);
	public abstract void Extract();
}
