namespace Outset.Message
{
    /// <summary>
    /// Scope settings of a sniper rifle: how long the scope takes to close and the scope sound's
    /// volume.
    /// </summary>
    public class SnipeScopeInfo
    {
        public float closeScopeModifier = 0.2f;
        public float scopeSoundVolume = 1f;
    }
}
