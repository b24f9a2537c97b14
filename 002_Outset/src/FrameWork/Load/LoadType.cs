/*
 * Two load modes in FrameWork.Load: LoginLoad is 0 and ManualLoad is 1.
 */
using UnityEngine;

namespace FrameWork.Load
{
    public enum LoadType
    {
        LoginLoad = 0,
        ManualLoad = 1,
    }
}
