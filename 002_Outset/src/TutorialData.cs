/// <summary>
/// Holds a tutorial id and its current phase; Init copies both from another instance and returns
/// this for chaining.
/// </summary>
public class TutorialData
{
    public TutorialData()
    {
    }

    public int TutorialID;
    // 当前阶段 
    public int TutorialPhaseID;

    public TutorialData Init(TutorialData _data)
    {
        //更新到最新的状态
        TutorialID = _data.TutorialID;
        TutorialPhaseID = _data.TutorialPhaseID;
        return this;
    }
}
