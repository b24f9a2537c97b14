// Stand-in for FORGE3D's F3DLightning component (an asset-store lightning beam effect): the game only finds it on the grab effect; nothing is drawn.
using UnityEngine;

public class F3DLightning : MonoBehaviour
{
}
