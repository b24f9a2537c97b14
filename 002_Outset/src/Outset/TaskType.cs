namespace Outset
{
    /// <summary>
    /// Kinds of queued tasks (TaskQueneManager).
    /// </summary>
    public enum TaskType
    {
        Task_Http,
    }
}
