// Stand-in for Behavior Designer's shared variables: a value a tree and its tasks share (SharedVariable<T>.Value), and the concrete kinds the game uses.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        public T Value { get; set; }

        public void SetValue(object value) { Value = (T)value; }
    }

    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) { return new SharedFloat { Value = value }; }
    }

    public class SharedBool : SharedVariable<bool>
    {
    }

    public class SharedVector3 : SharedVariable<Vector3>
    {
    }

    public class SharedTransform : SharedVariable<Transform>
    {
    }

    public class SharedGameObject : SharedVariable<GameObject>
    {
    }
}
