/*
 * Holds a multiple-stage record: it copies count, win and loss numbers from a
 * T_PlayerMultipleStage and loads the matching StageLevel config.
 */
using Outset;

public class MultipleStage
{
    public int player_id;

    public int stage_level_id;
    public int count;
    public int win;
    public int lose;

    public T_PlayerMultipleStage TPlayerMultipleStageList = new T_PlayerMultipleStage();

    public StageLevel MultipleStageLevel = new StageLevel();

    public MultipleStage()
    {

    }

    public void Init(T_PlayerMultipleStage Tps)
    {
        TPlayerMultipleStageList = Tps;
        stage_level_id = Tps.Stage_Level_ID;
        count = Tps.Count;
        win = Tps.Win;
        lose = Tps.Lose;

        // Replaces the StageLevel created at construction. Chapter() reads chapter_id from this
        // lookup, so it needs Init to have found a row.
        MultipleStageLevel = DAO<StageLevel>.GetById(stage_level_id);
    }

    public bool IsWinned()
    {
        if (win > 0)
        {
            return true;
        }
        return false;
    }

    public int Chapter()
    {
        return MultipleStageLevel.chapter_id;
    }
}
