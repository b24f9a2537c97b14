using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using FrameWork;


namespace FrameWork.HotUpdate
{
	public class MyWWWDownloader : Singleton<MyWWWDownloader>
	{
		public MyWWWDownloader() { }

		public AsyncLoadProcess StartDownLoad(string url)
		{
			AsyncLoadProcess process = new AsyncLoadProcess();
			StartCoroutine(Down(url, process));
			return process;
		}

		IEnumerator Down(string url, AsyncLoadProcess process)
		{
			WWW www = new UnityEngine.WWW(url);
			yield return www;
			if (www.error == null)
			{
                Debug.Log("游戏最新版本获取完毕：" + www.text);
				// Only a successful response sets the version.
				HConstant.SERVIER_GAME_VERSION = www.text;

				process.SetComplete();
			}
			else
			{
				// On error the process completes too, and the cached version is left unchanged.
				Debug.Log("下载异常：" + www.error);
				process.SetComplete();
			}
		}
	}
}
