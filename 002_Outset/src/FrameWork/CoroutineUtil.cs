using System;
using System.Collections;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Yieldable waits for coroutines; each one calls onDone, when given, once the wait is over.
    /// </summary>
    public static class CoroutineUtil
    {
        public static IEnumerator WaitForOneFrame
        {
            get { yield return null; }
        }

        public static IEnumerator WaitUntil(Func<bool> predicate, Action onDone = null)
        {
            yield return new WaitUntil(predicate);
            if (onDone != null)
            {
                onDone();
            }
        }

        /// <summary>
        /// Waits the seconds on the scaled game clock, or on the real clock when realtime is set.
        /// </summary>
        public static IEnumerator WaitTime(int seconds, bool realtime, Action onDone = null)
        {
            if (realtime)
            {
                yield return new WaitForSecondsRealtime(seconds);
            }
            else
            {
                yield return new WaitForSeconds(seconds);
            }
            if (onDone != null)
            {
                onDone();
            }
        }
    }
}
