/*
 * Base for widgets: Init marks the widget dirty for subclasses to act on, and Refresh does nothing
 * unless overridden.
 */
using UnityEngine;

// widget 生命周期 从打开到 关闭
// UI集
public class WidgetBase : MonoBehaviour
{
    protected bool _isDirty = false;

    public virtual void Init(params object[] options)
    {
        _isDirty = true;
    }

    public virtual void Refresh(params object[] options)
    {

    }
}
