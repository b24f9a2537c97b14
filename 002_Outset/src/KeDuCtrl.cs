/*
 * Scrolling range scale for the sniper view. Each frame it reads SniperSlider and labels KeDus
 * with distances 400 apart, starting at 2000 and lowered by 400 for each quarter of the slider
 * range. The remainder within the current quarter sets the layout spacing or top padding, and the
 * same data places the DuanKeDu markers. ShowDianPos turns a distance into a height by
 * interpolating between the screen positions of labelled marks and stores a target that Update
 * tweens Dian toward. Because it parses the label texts, those texts must already be numeric.
 */
using System;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class KeDuCtrl : MonoBehaviour {
	public enum KeDuType
	{
		spacing,
		top
	}

	public Text[] KeDus;
	public VerticalLayoutGroup VLG;

	public float v = 35f;
	public float canshu;
	public KeDuType _Type;

	/// <summary>
	/// Holds the layout's original top padding, captured in Start, so `top` mode offsets from it
	/// instead of accumulating.
	/// </summary>
	private int top;

	public Image Dian;
	public RectTransform Diantrans;
	public RectTransform Cankao;
	public bool IsCanChange = true;
	public Transform[] hitimage;
	public RectTransform[] DuanKeDu;
	private Vector2 dianpos = Vector2.zero;
	// Use this for initialization
	void Start () {
		top = VLG.padding.top;
	}

	// Update is called once per frame
	void Update () {
		if (!IsCanChange) {
			return;
		}
		float MaxVlaue = PVEUIManager.Instance.control.SniperSlider.maxValue / 4f;
		float OldMax = PVEUIManager.Instance.control.SniperSlider.maxValue;
		float value = PVEUIManager.Instance.control.SniperSlider.value;
		// Example: with maxValue 4 and value 2.5, each quarter is 1 and canshu is 0.5. The step
		// count is 2, so the first three labels read 1200, 1600 and 2000. In `spacing` mode this
		// gives a spacing of 70; in `top` mode the padding grows by 210.
		canshu = value % MaxVlaue;
		switch (_Type)
		{
		case KeDuType.spacing:
			VLG.spacing = canshu * v * 4f;
			VLG.padding.top = top;
			break;
		case KeDuType.top:
			VLG.padding.top = top + (int)(canshu*v*4f*3f);
			VLG.spacing = 0;
			break;
		}

		for (int i = 0; i < KeDus.Length; i++) {
			KeDus[i].text = (2000+i*400 - ((int)(value/MaxVlaue))*400) + string.Empty;
		}

		for (int i = 0; i < DuanKeDu.Length; i++) {
			// The first marker sits at half the first label. Each later marker sits 200 below its
			// own label, which is halfway to the previous label. Markers whose height falls below
			// -370 are hidden.
			int num = 2000 + i * 400 - ((int)(value / MaxVlaue)) * 400;
			if (i == 0) {
				num = num / 2;
			} else {
				num = num - 200;
			}
			Vector2 a = ShowDianPos (num,true);
			DuanKeDu [i].anchoredPosition = a;
			if (a.y < -370) {
				DuanKeDu [i].gameObject.SetActive (false);
			} else {
				DuanKeDu [i].gameObject.SetActive (true);
			}
		}

		// Killing the old tween first keeps tweens from stacking. SetUpdate(true) lets the move
		// run on unscaled time, so it still runs while timeScale is slowed.
		if (dianpos != Vector2.zero) {
			DOTween.Kill (Diantrans);
			Diantrans.DOAnchorPos (dianpos, 0.2f).SetUpdate(true);
		}

	}

	/// <summary>
	/// 获取下一个刻度
	/// </summary>
	/// <returns>刻度距离</returns>
	/// <param name="distance">当前目标距离</param>
	public int GetNextKeDu(int distance)
	{
		float MaxVlaue = PVEUIManager.Instance.control.SniperSlider.maxValue / 4f;
		float OldMax = PVEUIManager.Instance.control.SniperSlider.maxValue;
		float value = PVEUIManager.Instance.control.SniperSlider.value;
		for (int i = 0; i < KeDus.Length; i++) {
			// The labels increase with i, so the first one at or above the distance is the nearest
			// mark above it. If none qualifies, the fallback is the value one step past the fourth
			// label.
			int num = 2000 + i * 400 - ((int)(value/MaxVlaue))*400;
			if (num >= distance)//自左而右大于的那个值
			{
				return num;
			}
		}
		return (3200 - ((int)(value/MaxVlaue))*400);
	}

	public Vector2 ShowDianPos(int distance,bool b = false)
	{
		int value = GetNextKeDu(distance);
		int cv = distance;
		int SelectNum = 0;
		int currVlaue = 0;
		int li = 0;
		int y = Screen.height / 2;
		float v1;
		// v1 converts screen y into the same units as Cankao's anchored y, so mark heights can be
		// measured relative to Cankao.
		v1 = Mathf.Abs (y / Cankao.anchoredPosition.y);
		bool isFirst = false;
		for (int i = 0; i < KeDus.Length; i++) {
			int num = Convert.ToInt32 (KeDus [i].text);
			if (num == value) {
				int w = (int)(Camera.main.WorldToScreenPoint (KeDus[i].transform.parent.GetChild(0).position).y / v1);
				currVlaue = w - Mathf.Abs((int)Cankao.anchoredPosition.y);
				SelectNum = num;
				if (i == 0) {
					isFirst = true;
				} else {
					int cu = (int)(Camera.main.WorldToScreenPoint (KeDus [i - 1].transform.parent.GetChild (0).position).y / v1);
					li = cu - Mathf.Abs((int)Cankao.anchoredPosition.y);
				}
			}
		}
		int endv = 0;
		float al = (float)cv / (float)SelectNum;
		if (!isFirst) {
			// This interpolates linearly within the 400-wide gap. For example, with a mark of 2000
			// and a distance of 1900, al is 0.75, so the result lies three quarters of the way
			// from the previous mark's height. For the first mark, the height is scaled from zero
			// by distance divided by the mark.
			al = (400f-(SelectNum-cv))/400f;
			endv = (int)((currVlaue - li) * al) + li;
		} else {
			endv = (int)(currVlaue * al);
		}
		Vector2 pos = Camera.main.WorldToScreenPoint (Diantrans.transform.position);
		// The marker path returns the anchored height directly. Otherwise the height is capped at
		// 0, stored as the tween target, and Dian's current screen position is returned.
		if (b) {
			return new Vector2 (Diantrans.anchoredPosition.x, endv);
		}
		endv = endv <= 0 ? endv : 0;
		dianpos = new Vector2 (Diantrans.anchoredPosition.x, endv);
		return pos;
	}

	public void ChangeColor(bool value)
	{
		if (value) {
			Dian.color = Color.green;
		} else {
			SetRed ();
		}
	}

	public void SetRed()
	{
		Color red = Color.red;
		if(Dian.color.r != red.r)
			Dian.color = Color.red;
	}

    /// <summary>
    /// Returns two points per mark: a midpoint to the previous mark, using 540 as the reference for
    /// the first mark, followed by the mark itself, both at a fixed x of 960.
    /// </summary>
    public List<Vector2> GetScreenPosTationBuyPos()
    {
        List<Vector2> result = new List<Vector2>();
        for (int i=0;i<KeDus.Length; i++)
        {
            Vector2 a01 = PVECameraController.Instance.Core.WorldToScreenPoint(KeDus[i].transform.parent.GetChild(0).position);
            Vector2 res01 = new Vector2();
            if (i == 0)
            { 
                res01 = new Vector2(960, 540 - (540 - a01.y) / 2);   
            }
            else
            {
                Vector2 q = PVECameraController.Instance.Core.WorldToScreenPoint(KeDus[i-1].transform.parent.GetChild(0).position);
                res01 = new Vector2(960, a01.y - (a01.y - q.y) / 2);
            }
            result.Add(res01);
            result.Add(a01);
        }
        return result;
    }

private void OnDisable()
	{
		for (int i = 0; i < hitimage.Length;i++) {
			DOTween.Kill (hitimage [i].transform);
			hitimage [i].transform.localPosition = Vector3.zero;
		}
	}
}
