/*
 * At start, every child particle system's startSize is multiplied by the main UI canvas scale
 * factor.
 */
using UnityEngine;

public class ParticleAdapt : MonoBehaviour
{
	void Start ()
	{
		ParticleSystem[] particles = transform.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem particle in particles)
		{
			particle.startSize = particle.startSize * FrameWork.Singleton<PageManager>.Instance.GetScaleFactor();
		}
	}
	
	void Update () {
		
	}
}
