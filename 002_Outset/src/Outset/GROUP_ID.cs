/*
 * Unit groups; ActorManager makes the LocalPlayer-group unit its player.
 */
namespace Outset
{
    public enum GROUP_ID
    {
        LocalPlayer,
        Enemy,
        FriendlyForces,
    }
}
