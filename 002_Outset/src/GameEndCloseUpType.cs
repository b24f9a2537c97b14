/// <summary>
/// Game-end close-up kinds, numbered 0 to 6 starting from Default.
/// </summary>
public enum GameEndCloseUpType
{
    Default = 0,
    FailOnPlayerDead = 1,
    FailOnNpc = 2,
    SuccessPlayerExit = 3,
    SuccessPlayerPose = 4,
    SuccessBulletTime = 5,
    BoosMotion = 6,
}
