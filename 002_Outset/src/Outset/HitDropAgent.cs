/*
 * Spawns a detached limb after a hit. Drop can play a slow-motion effect at the hit point. A
 * coroutine then waits DropDelay seconds, instantiates DropPrefab at this object's pose, and turns
 * on its mesh and physics with an impulse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Outset
{
	public class HitDropAgent : MonoBehaviour 
    {
        public GameObject DropPrefab;
        public float DropDelay;
        public float Force = 200;

        [Header("慢动作")]
        public bool slowMotion;       
        [ConditionalHide("slowMotion", true)]
        public GameObject slowParticle;
        [ConditionalHide("slowMotion", true)]
        public float SlowDuration;

        public void Drop(Vector3 hitPosition)
        {
            if (slowMotion)
            {
                PlayDropEffect(hitPosition);    
            }

            StartCoroutine(DropLimbToFlood(hitPosition, DropDelay));
        }


        IEnumerator DropLimbToFlood(Vector3 hitPosition, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (DropPrefab == null)
            {
                Debug.LogError("Drop Limb Prefab  not Found!!!");
                yield break;
            }
            GameObject go;
            go = (GameObject)GameObject.Instantiate(DropPrefab);
            go.transform.position = transform.position;
            go.transform.rotation = transform.rotation;
            go.GetComponentInChildren<MeshRenderer>().enabled = true;
            go.GetComponentInChildren<Rigidbody>().isKinematic = false;
            go.GetComponentInChildren<Rigidbody>().useGravity = true;

            // The push direction comes from this object's world position, not hitPosition, with z
            // scaled by 0.6. Example: (3, 0, 4) normalises to (0.6, 0, 0.8) and becomes (0.6, 0,
            // 0.48), which is then multiplied by Force.
            Vector3 dir = Vector3.Normalize(transform.position);
            dir.z *= 0.6f;
            go.GetComponentInChildren<Rigidbody>().AddForceAtPosition(dir * Force, go.transform.position, ForceMode.Impulse);
        }

        void PlayDropEffect(Vector3 hitPosition)
        {
            // The pooled particle is parented to this object's parent and returned to the pool
            // after 3 s; the SlowTime event carries 0.3 and SlowDuration.
            GameObject go = PoolUtils.Spawn(slowParticle, hitPosition, Quaternion.identity, EPoolType.Effect);
            go.transform.SetParent(transform.parent);            
            PoolUtils.Despawn(go, 3f, EPoolType.Effect);
            EventDispatcher.SendEvent("SlowTime", 0.3f, SlowDuration);
        }
          
    }
}
