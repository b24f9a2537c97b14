/*
 * Inspector checkboxes act as one-shot triggers: each flag that is set makes Update call one
 * PlayState overload on the AniAgent, then clears itself.
 */
using UnityEngine;

public class AniTest : MonoBehaviour
{
    public AniAgent _aniagnet;

    public bool _stopPlayBlend = false;
    public bool _playBlend = false;
    public bool _playBlend2 = false;
    private int frameCount = 0;

	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        frameCount++;
        // Clearing the flag right after the call means each trigger fires once, on the next frame.
        if (_stopPlayBlend)
        {
            _aniagnet.PlayState("state", 1, 0, 1);
            _stopPlayBlend = false;
        }

        if (_playBlend)
        {
            _aniagnet.PlayState(1, 0, 1);
            _playBlend = false;
        }

        if (_playBlend2)
        {
            _aniagnet.PlayState(2, 0, 1);
            _playBlend2 = false;
        }
	}
}
