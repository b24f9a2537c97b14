// Stand-in for DOTween's runner component: sits on the hidden "[DOTween]" object and advances every live tween once a frame.
using UnityEngine;

namespace DG.Tweening.Core
{
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update();
        }
    }
}
