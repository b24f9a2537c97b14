using UnityEngine;

/// <summary>
/// Runner of the main (first-play) tutorial. CreateUITutorial is called when a scene or lobby page
/// starts; while the player's phase is before Completed, a tutorial is in progress and GameRoot
/// keeps the Back key from leaving it.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public class TutorialPhases
    {
        public bool IsProcessingTutorial
        {
            get { return GlobalMiscData.TutorialPhase < TutorialPhase.Completed; }
        }
    }

    public static TutorialManager UIInstance;

    public TutorialPhases Phases = new TutorialPhases();

    public static void CreateUITutorial()
    {
        if (UIInstance == null)
        {
            UIInstance = new GameObject("TutorialManager").AddComponent<TutorialManager>();
        }
    }

    void OnDestroy()
    {
        if (UIInstance == this)
        {
            UIInstance = null;
        }
    }
}
