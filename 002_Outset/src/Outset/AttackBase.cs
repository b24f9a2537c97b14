using UnityEngine;

namespace Outset
{
    /// <summary>
    /// One attack move of a unit's skill, found by its name under the AttackAgent's attack root.
    /// </summary>
    public class AttackBase : MonoBehaviour
    {
        public string _name;
        protected AIAgent _owner;

        public virtual void Init(AIAgent owner)
        {
            _owner = owner;
        }
    }
}
