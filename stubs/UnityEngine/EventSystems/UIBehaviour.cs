// Stand-in for Unity's UIBehaviour: the MonoBehaviour base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return enabled && gameObject != null && gameObject.activeInHierarchy; }
    }
}
