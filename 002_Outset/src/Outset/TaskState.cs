namespace Outset
{
    /// <summary>
    /// Life of a queued task: created, sent, answered or failed.
    /// </summary>
    public enum TaskState
    {
        Task_Init,
        Task_Running,
        Task_Finish,
    }
}
