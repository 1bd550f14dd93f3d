/*
 * Stops emission from the assigned particle system when DoStopParticles is called.
 */
using UnityEngine;

public class StopParticles : MonoBehaviour
{
    public ParticleSystem ParticleSystem;

    public void DoStopParticles()
    {
        ParticleSystem.Stop();
    }
}
