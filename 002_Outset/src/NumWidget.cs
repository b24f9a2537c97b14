/*
 * Shows an integer as a row of digit images. SetNum stores the value and rebuilds the children:
 * every earlier child except the template image is detached and destroyed, then the template is
 * cloned once per digit and given that digit's sprite. The template has to stay a child, because
 * each refresh clones it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/***
 * 显示数字组件，需要美术提供相应的平铺图片
 * */
public class NumWidget : MonoBehaviour
{
	//每一位数字的基础平铺图片，需要美术提供
	public Image _baseImg;

	//数字0~9所对应的源图片,父类可以提供
	public Sprite[] _srcImages;

	private int _num;

	public void SetNum(int num)
	{
		_num = num;
		RefreshUI();
	}

	private void RefreshUI()
	{
		DestoryAllChild();

		char[] chars = _num.ToString().ToCharArray();
		foreach (char c in chars)
		{
			int index = System.Convert.ToInt32(new string(c, 1));
			// A digit beyond the sprite array's length is skipped, so with fewer than ten sprites
			// the higher digits do not appear.
			if (index >= 0 && index < _srcImages.Length)
			{
				Image img = GameObject.Instantiate<Image>(_baseImg);
				img.gameObject.SetActive(true);
				img.overrideSprite = _srcImages[index];
				img.gameObject.transform.SetParent(this.transform,false);
			}
		}
	}

	private List<Transform> _tmpList = new List<Transform>();
	private void DestoryAllChild()
	{
		_tmpList.Clear();
		for (int i = 0; i < this.transform.childCount; i++)
		{
			// The template is excluded so that it survives and can be cloned on the next refresh.
			if (_baseImg.gameObject != this.transform.GetChild(i).gameObject)
			{
				_tmpList.Add(this.transform.GetChild(i));
			}
		}

		for (int i = 0; i < _tmpList.Count; i++)
		{
			// Detaching first takes the child out of the layout at once, because Destroy only
			// takes effect at the end of the frame.
			_tmpList[i].SetParent(null);
			GameObject.Destroy(_tmpList[i].gameObject);
		}
	}
	
}
