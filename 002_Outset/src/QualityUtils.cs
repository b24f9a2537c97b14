/*
 * Survives scene loads. On Awake it rates a handheld device from its model string, then applies
 * frame rate, anisotropic filtering, antialiasing and texture-size settings. It also sets static
 * iOS and iPad flags.
 */
using System;
using UnityEngine;

public class QualityUtils :  MonoBehaviour 
{
	private int _qualityLvl;
	private string _deviceName = "unknow";
	public static bool IsIPad;
	public static bool IsIos;
	
	private void Awake()
	{
		GameObject.DontDestroyOnLoad(this);
		DeviceType dt = SystemInfo.deviceType;
		Debug.Log(dt);
		// Non-handheld devices and unrecognized models keep level 0 and get the low settings.
		if (dt == DeviceType.Handheld)
		{
			_deviceName = SystemInfo.deviceModel;
			Debug.Log(_deviceName);
			if (_deviceName.Contains("iPhone"))
			{
				IsIos = true;
				// Example: "iPhone7,2" gives 7, which is above 5, so level 10. A prefix that does
				// not parse leaves 0.
				string[] arr = _deviceName.Split(',');
				string a = arr[0].Replace("iPhone", string.Empty);
				int b = 0;
				Int32.TryParse(a,out b);
				if (b > 5)
				{
					_qualityLvl = 10;
				}
			}
			else if (_deviceName.Contains("iPad"))
			{
				//iPad 2除外
				IsIos = true;
				IsIPad = true;
				string[] arr = _deviceName.Split(',');
				string a = arr[0].Replace("iPad", string.Empty);
				int b = 0;
				Int32.TryParse(a,out b);
				// Example: "iPad4,1" gives 4, so level 10. Any "iPad2," model is then forced to 5.
				if (b > 3)
				{
					_qualityLvl = 10;
				}
				if (_deviceName.Contains("iPad2,"))
				{
					_qualityLvl = 5;
				}
			}
		}
		SetQuality(_qualityLvl);
	}

	private void SetQuality(int ql)
	{
		// The frame-rate target is 30 at every level.
		Application.targetFrameRate = 30;
		if (ql >= 10)
		{
			//高端机
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
			QualitySettings.antiAliasing = 2;
		}
		else
		{
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
			QualitySettings.antiAliasing = 0;
			// Below 6, textures load at half resolution.
			if (_qualityLvl < 6)
			{
				QualitySettings.masterTextureLimit = 1;
			}
		}
	}


}
