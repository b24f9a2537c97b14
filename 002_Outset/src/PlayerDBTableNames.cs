/*
 * Maps each PlayerDBTableNameIndex value to its player database table name through a fixed array,
 * so code can name tables by enum instead of by string. The lookup checks the index against
 * table_count before it reads the array.
 */
using UnityEngine;
using FrameWork;

public class PlayerDBTableNames
{
    public PlayerDBTableNames()
    {

    }
    /// <summary>
    /// Order must match PlayerDBTableNameIndex. New names go at the end.
    /// </summary>
    static readonly string[] _tableNames = new string[] 
                                                        {
                                                            "user",	
                                                            "player",
															"player_lansq_force",
                                                            "player_friend",
                                                            "player_pvp_rank",
                                                            "player_daily_task",
                                                            "player_main_task",
                                                            "player_daily_stats",
                                                            "player_decoration",
															"player_stage_level",
                                                            "player_settings",
                                                            "player_money",
                                                            "player_force",
                                                            "player_team",
                                                            "player_consumable",
                                                            "player_material",
                                                            "player_fragment",
                                                            "player_weapon",
                                                            "player_lansq",
                                                            "player_module_status",
                                                            "player_avatar",
                                                            "player_signed",
                                                            "player_event_item",
                                                            "player_gve_stage",
                                                            "player_skill",
															"player_achivement",
                                                            "player_challenge",
															"player_multiple_stage",
                                                        };

    #region 通过index获取table名

    public static string GetTableName(PlayerDBTableNameIndex idx)
    {
        // An index below 0, or at or above table_count, is logged as an error and returns an empty
        // string.
        if ((int)idx < 0 || (int)idx >= (int)PlayerDBTableNameIndex.table_count)
        {
            Debug.LogError(string.Format("PlayerDBTableNameIndex={0} error", idx));
            return string.Empty;
        }

        // Casting the enum to int gives the array position, so each enum value must sit at the
        // position of its name; for example, value 0 reads user and value 1 reads player.
        return _tableNames[(int)idx];
    }
    #endregion
}
