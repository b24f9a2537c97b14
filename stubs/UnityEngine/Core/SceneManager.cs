// Stand-in for Unity's SceneManager: scene loads are handed to the player loop, which asks the host to build them.
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Loop.LoadSceneAsync(sceneName); }
    }
}
