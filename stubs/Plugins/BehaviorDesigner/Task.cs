// Stand-in for Behavior Designer's task classes (Task, Action, Conditional, Composite, TaskStatus): the overridable task methods with their default bodies; trees come from Unity assets, so nothing here runs them.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }

    public abstract class Task
    {
        protected GameObject gameObject;
        protected Transform transform;
        BehaviorTree owner;

        // The tree the task belongs to; setting it also sets gameObject and transform.
        public BehaviorTree Owner
        {
            get { return owner; }
            set
            {
                owner = value;
                gameObject = value != null ? value.gameObject : null;
                transform = value != null ? value.transform : null;
            }
        }

        public virtual void OnAwake() { }

        public virtual void OnStart() { }

        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }

        public virtual void OnEnd() { }

        public virtual void OnReset() { }

        public virtual void OnDrawGizmos() { }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Conditional : Task
    {
    }

    public abstract class Composite : Task
    {
        protected List<Task> children = new List<Task>();

        public virtual int CurrentChildIndex() { return 0; }

        public virtual bool CanExecute() { return true; }

        public virtual void OnChildExecuted(TaskStatus childStatus) { }
    }
}
