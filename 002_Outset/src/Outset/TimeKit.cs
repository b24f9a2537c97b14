/*
 * TimeKit nests a Time wrapper around a DateTime. GetTime returns a new wrapper holding an equal
 * DateTime, since DateTime is a value type.
 */
namespace Outset{
	using System;
	using UnityEngine;

	/// <summary>
	/// A 格式：实际时间，（由于不需要非常精确）换算成游戏里的时间，加上游戏里需要的表达，是多少分，多少时，多少天。
	/// A是没问题的，用C#自带的检测记录时间差即可，但是FixedUpdate更新时间是不一样的，这方面要注意。游戏里的是以0点作为刷新时间，一般要从服务端获取（关卡，阿波登，每日任务等）。
	/// 我们讨论A，A一般是wait cd casting等等的基础
	/// </summary>
	public class TimeKit
	{
		public class Time
		{
			public DateTime dateTime;

			public Time(DateTime dateTime)
			{
				this.dateTime = dateTime;
			}

			public Time GetTime()
			{
				return new Time(dateTime);
			}
		}
	}
}
