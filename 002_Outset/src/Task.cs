using Outset;

/// <summary>
/// A level goal built from one LevelResult row. Subclasses count their events after Register
/// subscribes them to the TaskManager; a row with ctype 2 is a fail condition.
/// </summary>
public class Task
{
    public delegate void EventHandler(TaskEventData eventData);

    protected LevelResult data;
    protected int _count;

    public virtual void InitWithData(LevelResult data)
    {
        this.data = data;
        _count = 0;
    }

    public virtual void Register()
    {
    }

    public virtual bool IsComplete
    {
        get { return false; }
    }

    // ctype 2: the stage is lost once the goal completes.
    public virtual bool FailedWhenComplete
    {
        get { return data != null && data.ctype == 2; }
    }

    // ctype 1: the stage is won once the goal completes; other rows are side goals or phase steps.
    public virtual bool SuccessWhenComplete
    {
        get { return data != null && data.ctype == 1; }
    }

    public bool IsValid
    {
        get { return data != null; }
    }

    public int TaskPhase
    {
        get { return data != null ? data.task_phase : 0; }
    }

    public int ID
    {
        get { return data != null ? data.id : 0; }
    }

    public int Param1
    {
        get { return data != null ? data.param1 : 0; }
    }

    public int Param2
    {
        get { return data != null ? data.param2 : 0; }
    }

    public int CompleteCount
    {
        get { return _count; }
    }

    public string Description
    {
        get { return data != null ? data.desc : string.Empty; }
    }

    public string Desc_Prompt
    {
        get { return data != null ? data.desc_prompt : string.Empty; }
    }
}
