/*
 * Stop, rewind and Play restart the effect from its beginning.
 */
using UnityEngine;

public class SpawnParticles : MonoBehaviour
{
    public ParticleSystem ParticleSystem;

    public void Spawn()
    {
        ParticleSystem.Stop();
        ParticleSystem.time = 0;
        ParticleSystem.Play();
    }
}
