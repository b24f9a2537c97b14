// Stand-in for Behavior Designer's task attributes (TaskCategory, TaskDescription, TaskIcon, Tooltip): editor labels, stored only.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute
    {
        public TaskCategoryAttribute(string category) { Category = category; }

        public string Category { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskDescriptionAttribute : Attribute
    {
        public TaskDescriptionAttribute(string description) { Description = description; }

        public string Description { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskIconAttribute : Attribute
    {
        public TaskIconAttribute(string iconPath) { IconPath = iconPath; }

        public string IconPath { get; }
    }

    // Same name as UnityEngine.TooltipAttribute: a file importing both namespaces must say which one a bare [Tooltip] means.
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { Tooltip = tooltip; }

        public string Tooltip { get; }
    }
}
