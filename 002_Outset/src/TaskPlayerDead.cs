/*
 * Tracks deaths of the local player: Register listens for kill events, and the task is complete
 * once the current death count is above zero. OnRevival resets the current count, while the total
 * count and the last dead player object are kept.
 */
using Outset;
using PathologicalGames;
using UnityEngine;

public class TaskPlayerDead : Task
{
    public TaskPlayerDead()
    {
    }

    public override bool IsComplete
    {
        get
        {
            return this._deadCount > 0;
        }
    }

    public override void Register()
    {
        TaskManager a = FrameWork.Singleton<TaskManager>.Instance;
        a.onKill += this.OnKill;
    }

    public void OnRevival()
    {
        this._deadCount = 0;
    }

    public void OnStart(TaskEventData eventData)
    {
        this._deadCount = 0;
        this._totalDeadCount = 0;
    }

    public void OnKill(TaskEventData eventData)
    {
        if (eventData.victim is ActionController)
        {
            ActionController a = eventData.victim as ActionController;
            // Only kills of the local player's controller count; other victims are ignored.
            if (a._aiAgent.IsLocalPlayer)
            {
                ++this._deadCount;
                ++this._totalDeadCount;
                this._player = a;
            }
        }
    }

    private int _totalDeadCount;

    private int _deadCount;

    public ActionController _player;
}
