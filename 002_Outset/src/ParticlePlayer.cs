/*
 * Starts every active ParticleSystem on this object and its children, and logs how many were
 * found.
 */
using UnityEngine;

public class ParticlePlayer : MonoBehaviour {

    public void Play()
    {
        ParticleSystem[] systems = gameObject.GetComponentsInChildren<ParticleSystem>();
        Debug.Log(systems.Length);
        foreach(ParticleSystem system in systems)
        {
            system.Play();
        }
    }
}
