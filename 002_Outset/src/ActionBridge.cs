/*
 * Lets a serialized object call a two-argument method on a MonoBehaviour chosen by name, or a
 * delegate given in code.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ActionUtil<T1, T2>
{
    public MonoBehaviour target;
    public string method;
    public int index;
    System.Action<T1, T2> _action;
    public string[] candidates = new string[0];

    public void Execute(T1 t1, T2 t2)
    {
        // The delegate is built once, by reflection, from the public method named in method and is
        // then cached. Calling InitWithAction first skips the reflection, and with neither a
        // target nor a delegate nothing runs.
        if (_action == null && target != null)
            _action = Delegate.CreateDelegate(typeof(System.Action<T1, T2>), target, target.GetType().GetMethod(method)) as System.Action<T1, T2>;
        if (_action != null)
            _action(t1, t2);
    }

    public void InitWithAction(System.Action<T1, T2> action)
    {
        _action = action;
    }
}

public class ActionAttribute : PropertyAttribute
{
    public System.Type returnType;
    public System.Type[] paramTypes;
    public Delegate method;

    /// <summary>
    /// A null returnType means void, and a null paramTypes becomes an empty array.
    /// </summary>
    public ActionAttribute(System.Type returnType = null, params Type[] paramTypes)
    {
        this.returnType = returnType == null ? typeof(void) : returnType;
        this.paramTypes = paramTypes == null ? new System.Type[0] : paramTypes;
    }
}
