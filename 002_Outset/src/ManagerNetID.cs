// 管理器编号  
public enum ManagerNetID
{
    // pvp 管理器
    pvpManager = 0,
    // 单人剧情 管理器
    eotManager = 1,
    // 房间 管理器
    roomManger = 2,
    // 组队邀请 管理器
    notifyMsgManager = 3,
    // 单人登出 管理器
    gveManager = 4,
    //机关管理器
    obstacleManager = 10,
    //pvp 物品 管理器
    pvpItemsManager = 150,
    //pvp碉堡管理器
    pvpBunker = 400,
}
