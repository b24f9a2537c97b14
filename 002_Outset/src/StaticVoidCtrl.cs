/*
 * Static extension helpers. They format a seconds count as a clock string, split underscore-joined
 * numbers, build discount and localized price text, measure a particle effect's length and scale a
 * reward by the newest unlocked chapter. GetMoneyFuhao and both reward methods read game
 * singletons. The rest depend only on their input.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;
using System;


public static class StaticVoidCtrl
{
	

	/// <summary>
	/// One-digit parts get a leading "0" and parts are joined by ": ". For example, 3725 gives "01:
	/// 02: 05", 125 gives "00: 02: 05" and 7 gives "00: 00: 07".
	/// </summary>
	public static string ConvertTime(this int value)
	{
        TimeSpan ts = new TimeSpan(0, 0, Convert.ToInt32(value));
        string timestr = string.Empty;
        int showh = ts.Hours;
        int showm = ts.Minutes;
        int shows = ts.Seconds;
        if (value > 24 * 3600)
        {
            showh += 24;
        }
        if (showh > 0)
        {
            string h = ts.Hours.ToString().Length != 1 ? ts.Hours.ToString() : "0" + showh;
            string m = ts.Minutes.ToString().Length != 1 ? ts.Minutes.ToString() : "0" + showm;
            string s = ts.Seconds.ToString().Length != 1 ? ts.Seconds.ToString() : "0" + shows;
            timestr = h + ": " + m + ": " + s;
        }
        if (showh == 0 && showm > 0)
        {
            string m = ts.Minutes.ToString().Length != 1 ? ts.Minutes.ToString() : "0" + showm;
            string s = ts.Seconds.ToString().Length != 1 ? ts.Seconds.ToString() : "0" + shows;
            timestr = "00" + ": " + m + ": " + s;
        }
        if (showh == 0 && showm == 0)
        {
            string s = ts.Seconds.ToString().Length != 1 ? ts.Seconds.ToString() : "0" + ts.Seconds;
            timestr = "00" + ": " + "00" + ": " + s;
        }

        return timestr;
	}

	/// <summary>
	/// Same padding as ConvertTime but joined by " : ", and the hour part is dropped when it is
	/// zero. For example, 3725 gives "01 : 02 : 05", 125 gives "02 : 05" and 7 gives "00 : 07".
	/// </summary>
	public static string ConvertTimeNotH(this int value)
	{
        TimeSpan ts = new TimeSpan(0, 0, Convert.ToInt32(value));
        string timestr = string.Empty;
        int showh = ts.Hours;
        int showm = ts.Minutes;
        int shows = ts.Seconds;
        if (value > 24 * 3600)
        {
            showh += 24;
        }
        if (showh > 0)
        {
            string h = ts.Hours.ToString().Length != 1 ? ts.Hours.ToString() : "0" + showh;
            string m = ts.Minutes.ToString().Length != 1 ? ts.Minutes.ToString() : "0" + showm;
            string s = ts.Seconds.ToString().Length != 1 ? ts.Seconds.ToString() : "0" + shows;
            timestr = h + " : " + m + " : " + s;
        }
        if (showh == 0 && showm > 0)
        {
            string m = ts.Minutes.ToString().Length != 1 ? ts.Minutes.ToString() : "0" + showm;
            string s = ts.Seconds.ToString().Length != 1 ? ts.Seconds.ToString() : "0" + shows;
            timestr = m + " : " + s;
        }
        if (showh == 0 && showm == 0)
        {
            string s = ts.Seconds.ToString().Length != 1 ? ts.Seconds.ToString() : "0" + ts.Seconds;
            timestr = "00" + " : " + s;
        }

        return timestr;
	}

    /// <summary>
    /// 提取字符串的有用id，例如 1_1表示商店第一个分割的第一个order列时间组
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static List<int> GetIntBuyStr(this string str)
    {
        // For example, "1_1" gives [1, 1] and "3_12_5" gives [3, 12, 5]. An empty or non-numeric
        // part, as in "1__2", makes Convert.ToInt32 throw FormatException.
        List<int> li = new List<int>();
        string[] bb = str.Split('_');

        for (int i = 0; i < bb.Length; i++)
        {
            int idx = Convert.ToInt32(bb[i]);
            li.Add(idx);
        }
        return li;
     
    }

    public static string GetDiscountByFloat(this float value)
    {
        
            // Converts a tenths rating into a percent-off figure: 8 gives "20" and 7.5 gives "25".
            return  ((10f - value) * 10f).ToString();
            
    }

    public static string GetMoneyFuhao(this Outset.promotion str)
    {
        string fuhao = string.Empty;
        float jiage = 0f;

        // Simplified Chinese shows "¥" with CNY, and the listed languages show "$" with USD, so
        // USD 4.99 gives "$4.99". Any other language gives "0" with no symbol.
        switch (Localization.Instance._curl)
        {
            case CurlanguageS.ch_s:
                fuhao = "¥";
                jiage = str.CNY;
                break;
            case CurlanguageS.en:
            case CurlanguageS.ch_t:
            case CurlanguageS.fr:
            case CurlanguageS.de:
            case CurlanguageS.jp:
            case CurlanguageS.es:
            case CurlanguageS.pt:
            case CurlanguageS.be:
                fuhao = "$";
                jiage = str.USD;
                break;           
        }
        
        return fuhao + jiage;
    }
    public static float ParticleSystemLength(this Transform transform)  
    {  
        // Only systems on this object are read, not its children. With none, or none emitting, the
        // result is 0.
        ParticleSystem[] particles = transform.GetComponents<ParticleSystem>();  
        float length = 0f;//持续时间  
        foreach (ParticleSystem particle in particles)  
        {  
          
            if (particle.emission.enabled)  
            {  
			  
                // Any enabled looping system ends the search at once with -1, whatever the others
                // hold.
                if (particle.main.loop) return -1;//持续时间未知,当有一个粒子为无限时，则表示无限  
                float len = 0f;  
                // Without emission over time (bursts only) start delay plus lifetime counts;
                // otherwise the system's duration can be longer than one particle's lifetime.
                if (particle.emissionRate <= 0)  
                {  
                   len = particle.main.startDelayMultiplier + particle.main.startLifetimeMultiplier;
                }  
                else  
                {  
                   // For example, delay 0.5, duration 1 and lifetime 2 give 0.5 + max(1, 2) = 2.5.
                   // The result is the longest such value.
                   len = particle.main.startDelayMultiplier + Mathf.Max(particle.main.duration, particle.main.startLifetimeMultiplier);
               }  
                if (len > length)  
                {  
                    length = len;//得到最长持续时间  
                }
            }  
        }  
  
        return length;  
    }  


    /// <summary>
    /// 章节最高进度后的奖励结果
    /// </summary>
    /// <returns></returns>
    public static string MaxChapterAward(this int value)
    {
        int result = 0;
        float currentFactor = StaticValueManager.Instance.GetStaticValue(StaticType.BaseAmplitudePower);

        int currentChapter = StageManager.Instance.GetNewestChapterUnLocked();
        // The reward grows by the factor once per chapter past the first. With factor 1.1, chapter
        // 3 and value 100, the result is round(1.21 * 100) = 121, and chapter 1 returns the value
        // unchanged.
        result = Mathf.RoundToInt(Mathf.Pow(currentFactor, (currentChapter - 1)) * value);
        return result.ToString();
    }

    /// <summary>
    /// Same formula as MaxChapterAward, returning the number instead of its text.
    /// </summary>
    public static int MaxChapterAwardInt(this int value)
    {
        int result = 0;
        float currentFactor = StaticValueManager.Instance.GetStaticValue(StaticType.BaseAmplitudePower);

        int currentChapter = StageManager.Instance.GetNewestChapterUnLocked();
        result = Mathf.RoundToInt(Mathf.Pow(currentFactor, (currentChapter - 1)) * value);
        return result;
    }
}
