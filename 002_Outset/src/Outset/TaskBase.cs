/*
 * Base task that holds a type, a state and one finish callback. IsFinish reports the Task_Finish
 * state, and DoFinish hands the task itself to the callback so an owner can react.
 */
using System;

namespace Outset
{
    public class TaskBase
    {
        protected TaskType _type;
        protected TaskState _state;
        protected Action<TaskBase> _finishCallback;

        public virtual bool IsFinish()
        {
            return _state == TaskState.Task_Finish;
        }

        public virtual void Execute()
        {

        }

        public virtual void DoFinish()
        {
            if (_finishCallback != null)
            {
                _finishCallback(this);
            }
        }

        /// <summary>
        /// Replaces any earlier callback, because only one is held at a time.
        /// </summary>
        public void SetFinishCallback(Action<TaskBase> finishCallBack)
        {
            _finishCallback = finishCallBack;
        }

        protected void SetType(TaskType type)
        {
            _type = type;
        }

        protected void SetState(TaskState state)
        {
            _state = state;
        }
    }
}
