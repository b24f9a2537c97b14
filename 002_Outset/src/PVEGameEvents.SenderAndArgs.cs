public partial class PVEGameEvents
{
    // Marks an object that can send game events; it requires nothing.
    public interface GameEventSender
    {
    }

    public class GameEventArgs
    {
    }
}
