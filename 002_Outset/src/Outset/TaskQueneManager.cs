/*
 * Holds a list of tasks and runs one callback when the list becomes empty. AddTask claims each
 * task's finish callback, so a finishing task removes itself through OnTaskFinish.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class TaskQueneManager
    {
        List<TaskBase> _queue = new List<TaskBase>();
        private Action _taskFinishCallback;

        public static TaskQueneManager Create(Action finishCallback)
        {
            TaskQueneManager tqm = new TaskQueneManager();
            tqm.Init(finishCallback);
            return tqm;
        }

        public void Init(Action finishCallback)
        {
            _taskFinishCallback = finishCallback;
        }

        public bool AddTask(TaskBase tb)
        {
            _queue.Add(tb);
            // Overwrites any finish callback the task already had.
            tb.SetFinishCallback(OnTaskFinish);
            
            return true;
        }

        public bool RemoveAllTask()
        {
            // Clears the list without firing the all-finished callback.
            _queue.Clear();
            return true;
        }

        public bool RemoveTask(TaskBase tb)
        {
            _queue.Remove(tb);
            return true;
        }

        public bool ExecuteAll()
        {
            for (int i = 0; i < _queue.Count; i++)
            {
                _queue[i].Execute();
            }
            return true;
        }

        public void OnTaskFinish(TaskBase tb)
        {
            RemoveTask(tb);

            // Fires every time a finish leaves the list empty, including a finish from a task that
            // was already removed.
            if(_queue.Count <= 0 && _taskFinishCallback != null)
            {
                _taskFinishCallback();
            }      
        }
    }

}
