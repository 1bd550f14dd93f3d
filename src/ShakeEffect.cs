/*
 * Shakes the camera when the object appears: in Start only if NonRecycled is set, otherwise on
 * each pool respawn when StartShake is above zero.
 */
using UnityEngine;

public class ShakeEffect : MonoBehaviour, IRecyclable
{
    public float StartShake;
    public bool NonRecycled;

    public void Start()
    {
        if (NonRecycled)
        {
            DoShake(StartShake);
        }
    }

    public void DoShake(float amount)
    {
        CameraShake.Shake(amount);
    }

    public void Respawn()
    {
        if (StartShake > 0)
        {
            CameraShake.Shake(StartShake);
        }
    }

    /// <summary>
    /// No state to reset on despawn.
    /// </summary>
    public void Despawn()
    {

    }
}
