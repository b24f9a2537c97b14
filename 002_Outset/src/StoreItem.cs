/*
 * Holds the text, image and limit references and the item id for one store entry. Init, the buy
 * click and both buy callbacks have empty bodies; the callbacks and Init are virtual so that
 * subclasses can supply behaviour.
 */
using UnityEngine;
using Outset;
using UnityEngine.UI;

public class StoreItem:MonoBehaviour
{
	public UnityEngine.UI.Text _limit;
	public UnityEngine.UI.Text _name;
	public UnityEngine.UI.Image _rankBar;

	public UnityEngine.UI.Image _currencyType;
	public UnityEngine.UI.Text _currencyCount;

	public GameObject _limitObject;

	protected int _itemID;

	public virtual void Init(SqlDataBase sdb) { }

	public void OnclickBuyButton()
	{

	}

	public virtual void OnBuyDone(LitJson.JsonData jd)
	{

	}

	public virtual void OnBuyError(LitJson.JsonData jd)
	{

	}
}
