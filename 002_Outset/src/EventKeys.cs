public enum EventKeys
{
    /// <summary>
    /// Values are implicit; adding a key in the middle renumbers every later key.
    /// </summary>
    OnAttackStart,
    OnAttackStop,
    OnUnitDead,
    Buff_Attach,
    Buff_Dttach,
    //TCP连接断开
    TcpConnectClose,
    CameraEvent,
    //突破时 boss投掷汽车
    BossThrowCar,
    //突破后 boss追逐玩家
    BossChase,
    SpawnVehicle,
    StartExecut,
}
