/// <summary>
/// The one-shot tutorials shown after the main tutorial, each by its own SubTutorial* class.
/// </summary>
public enum SubTutorialPhase
{
    SubTutorialEp,
    SubTutorialReward,
    SubTutorialDelayUpgrade,
    SubTutorialBlackListMode,
}
