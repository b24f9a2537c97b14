namespace CloudStorageProtocol
{
    /// <summary>
    /// Keeper of the consumables taken into battle. The battle marks live on the player_consumable
    /// rows themselves, so there is no state of its own to clear.
    /// </summary>
    public class PlayerConsumableMgr : FrameWork.Singleton<PlayerConsumableMgr>
    {
        public void UpdateSelectedTag()
        {
        }
    }
}
