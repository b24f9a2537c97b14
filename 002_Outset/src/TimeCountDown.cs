/*
 * Counts a time span down once per second of accumulated frame time and writes the remaining time
 * into a UI Text in one of four formats. Init, Reset and InitWithRemainSec all end in
 * ResetWithRemainSec, which stores the span, renders it at once and registers the completion
 * callback. Update then subtracts one second each time at least a second of deltaTime has built
 * up, and re-renders. When the span reaches zero it runs the callback once and stops counting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class TimeCountDown : MonoBehaviour 
{
	public Text _txt;
	private TimeSpan _ts;
	/// <summary>
	/// Seconds of frame time gathered since the last one-second step; it is set back to 0 after
	/// each step, so any excess over one second is not carried into the next step.
	/// </summary>
	private float _lastTime;
	private TimeDisplayType _displayType;
	private Action _delegate;
	private string _preWord = String.Empty;
	private string _sufWord = String.Empty;
	public bool IsCountdown
	{
		get;
		set;
	}

	public float LastTime 
	{
		get { return _lastTime;}
	}
	/// <summary>
	/// Reset turns the UTC start second and duration into whole remaining seconds (the double is
	/// truncated by the cast), then continues as ResetWithRemainSec.
	/// </summary>
	public void Init(int since1970SecUtc,int expireSec,TimeDisplayType type = TimeDisplayType.h_m_s,Action dg = null)
	{
		Reset(since1970SecUtc,expireSec,type,dg);
	}

	public void Reset(int since1970SecUtc,int expireSec,TimeDisplayType type = TimeDisplayType.h_m_s,Action dg = null)
	{
		double remainSec = TimeUtil.GetRemainTimeWithSince1970SecUtc(since1970SecUtc,expireSec);
		InitWithRemainSec((int)remainSec,type,dg);
	}

	public void InitWithRemainSec(int remainSec,TimeDisplayType type = TimeDisplayType.h_m_s,Action dg = null)
	{
		ResetWithRemainSec(remainSec,type,dg);
	}

	public void ResetWithRemainSec(int remainSec,TimeDisplayType type = TimeDisplayType.h_m_s,Action dg = null)
	{
		// The old callback is cleared first so a countdown restarted while running cannot fire it.
		// If remainSec is 0 or less and a callback is given, the callback runs at once and the
		// span, display and new callback are left unset.
		_delegate = null;
		IsCountdown = true;
		if (remainSec <= 0 && dg != null)
		{
			dg();
			return;
		}
		_ts = TimeSpan.FromSeconds((double)remainSec);
		_displayType = type;
		DisplayTime();
		SetDoneDelegate(dg);
		
	}

	public void SetPreWord(string preWord)
	{
		_preWord = preWord;
	}

	public void SetSufWord(string sufWord)
	{
		_sufWord = sufWord;
	}
	
	private void SetDoneDelegate(Action dg) 
	{
		_delegate = dg;
	}

	private bool IsDone()
	{
		return _ts.Ticks <= 0;
	}

	private void Subtract(int sec) 
	{
		var subTS = TimeSpan.FromSeconds(sec);
		_ts = _ts.Subtract(subTS);
	}
	
	private void DisplayTime() 
	{
        string tsStr = string.Empty;
        if (_displayType == TimeDisplayType.h_m_s)
        {
            // Days are folded into the hour field, so 1 day 2 h 3 min 4 s shows as 26:03:04.
            int totalHour = _ts.Days * 24 + _ts.Hours;
            tsStr = string.Format("{0}{1:00}:{2:00}:{3:00}{4}" , _preWord ,totalHour , _ts.Minutes ,_ts.Seconds , _sufWord);
        }
        else if(_displayType == TimeDisplayType.d)
        {
			// Shows whole days plus one, so 2 days 5 hours shows 3 and 0 days 3 hours shows 1.
			tsStr = string.Format ("{0}{1}{2}" ,_preWord, _ts.Days + 1 ,_sufWord);
        }
		else if(_displayType == TimeDisplayType.d_h_m_s)
        		{
			tsStr = string.Format ("{0}{1}day {2:00}:{3:00}:{4:00}{5}" ,_preWord, _ts.Days , _ts.Hours , _ts.Minutes ,_ts.Seconds , _sufWord);
        		}
		else if (_displayType == TimeDisplayType.d_h_m)
        {
			// Each part comes from a localized format string filled with its number.
			string DayWord = string.Format(Localization.Instance.GetText("shop031"),_ts.Days);
			string HourWord = string.Format(Localization.Instance.GetText("shop032"),_ts.Hours);

			//分钟为0但还有剩余秒数时，向上进位为1分钟
            int minutes = _ts.Minutes == 0 && _ts.Seconds > 0 ? _ts.Minutes + 1 : _ts.Minutes;
			// With 0 min 30 s left, minutes becomes 1; with 5 min 30 s it stays 5.
			string MinutesWord = string.Format(Localization.Instance.GetText("shop033") , minutes);
			tsStr = string.Format("{0}{1}{2}{3}{4}" ,_preWord, DayWord , HourWord  , MinutesWord , _sufWord);
        }
        if (_txt != null)
        {
            _txt.text = tsStr;
        }
	}
	void Update () 
	{
		if (IsCountdown)
		{
			if (!IsDone())
			{
				_lastTime += Time.deltaTime;
				// At most one second is subtracted per frame, even when a single frame adds more
				// than a second.
				if (_lastTime >= 1)
				{
					Subtract(1);
					DisplayTime();
					_lastTime = 0;
				}
			}
			else
			{
				if (_delegate != null)
				{
					_delegate();
					_delegate = null;
					IsCountdown = false;
				}
			}	
		}
	}
}
