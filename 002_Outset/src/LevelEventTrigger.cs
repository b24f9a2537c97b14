/*
 * Base component for level events; Awake allocates a one-slot key array, and Start is an
 * overridable hook that does nothing here.
 */
using UnityEngine;

/// <summary>
/// 关卡内事件
///     添加到具体关卡事件组件下
/// </summary>
public class LevelEventTrigger : MonoBehaviour
{
    protected uint[] _eventKeys;

    protected virtual void Awake()
    {
        _eventKeys = new uint[1];        
    }

    protected virtual void Start()
    {

    }
}
