using System.Collections;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Lazily created plain-class singleton for the game's managers. They are not MonoBehaviours,
    /// so their coroutines run on the GameRoot object.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return GameRoot.Instance.StartCoroutine(routine);
        }
    }
}
