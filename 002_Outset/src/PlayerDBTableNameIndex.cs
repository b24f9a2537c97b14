/// <summary>
/// 玩家本地持久化的 的表下标索引  与PlayerModelCache中的TableNames对应
/// </summary>
public enum PlayerDBTableNameIndex
{
    /// <summary>
    /// Values are implicit from 0: user is 0 and player_multiple_stage is 27, which makes
    /// table_count 28. A new table added just before table_count keeps that value equal to the
    /// count, while one inserted earlier shifts every later index.
    /// </summary>
    user,
    player,
    player_lansq_force,
    player_friend,
    player_pvp_rank,
    player_daily_task,
    player_main_task,
    player_daily_stats,
    player_decoration,
    player_stage_level,
    player_settings,

    player_money,
    player_force,
    player_team,
    player_consumable,
    player_material,
    player_fragment,
    player_weapon,
    player_lansq,
    player_module_status,
    player_avatar,
    player_signed,
    player_event_item,
    player_gve_stage,
    player_skill,
    player_achivement,
    player_challenge,
    //联合扫荡
    player_multiple_stage,
    /// <summary>
    /// The number of tables.
    /// </summary>
    table_count,


}
