/*
 * Holds the attacker that BulletBase.Awake assigns and caches its own GameObject. Its trigger
 * callback does nothing.
 */
using UnityEngine;
using Outset;

public class MessageReciever : MonoBehaviour
{
    public HAttakcer _owner;

    public GameObject CacheGameobject { get; set; }

    private void Awake()
    {
        CacheGameobject = gameObject;
    }

    private void OnTriggerEnter(Collider other)
    {
        
    }
}
