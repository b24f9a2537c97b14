/*
 * Starts a coroutine on GameRoot that, when networking is on, fetches the server game version and
 * updates resources, then seeds version 0.0.1 on a first run, and finally completes the
 * AsyncLoadProcess handed back to the caller.
 */
using FrameWork;
using FrameWork.HotUpdate;
using System.Collections;
using UnityEngine;

namespace FrameWork.HotUpdate
{
    public class GameLauncher
    {

        public GameLauncher()
        {

        }

        public AsyncLoadProcess StartUp()
        {
            AsyncLoadProcess process = new AsyncLoadProcess();
            GameRoot.Instance.StartCoroutine(Start(process));
            // The process is returned before the coroutine finishes, so callers wait on its
            // completion rather than on this call.
            return process;
        }

        private IEnumerator Start(AsyncLoadProcess process)
        {
            if (HUtils.isNetworking)
            {
                yield return HUtils.GetServiceGameVersion();
                yield return Singleton<HFunctions>.Instance.UpdateResource();
            }
            if (HUtils.IsFirstRunGame())
            {
                HUtils.SetLocalGameVersion("0.0.1");
                HConstant.SERVIER_GAME_VERSION = "0.0.1";
            }
            process.SetComplete();
        }
    }
}
