/*
 * Holds the shared damage logic for pooled damage zones. Subclasses forward physics contacts to
 * DoDamage, which skips gem-tagged colliders and colliders without a HitArea, throttles repeat
 * hits per target, applies Damage and raises Collision for the hit rigidbody. Respawn clears the
 * throttle state for reuse.
 */
using MelsaTia.BaseSystem;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DamageAreaBase : MonoBehaviour, IRecyclable
{
    public event Action<Rigidbody2D> Collision;

    public Damage Damage;
    public Interval MinInterval;
    public bool DisableOnStomp;
    public bool UseHealth;

    /// <summary>
    /// Each map stores the time before which a target may not be hit again. UseHealth chooses
    /// whether throttling is per HitArea or per shared Health, so with it set, several hit areas of
    /// one body share a cooldown.
    /// </summary>
    private Dictionary<HitArea, float> timestamps = new Dictionary<HitArea, float>();
    private Dictionary<Health, float> healths = new Dictionary<Health, float>(); 

    public virtual bool DoDamage(Collider2D collider)
    {
        if(collider.CompareTag("Gem"))
        {
            return false;
        }

        var hitArea = collider.GetComponent<HitArea>();        

        if (hitArea == null)
        {
            return false;               
        }

        if(UseHealth)
        {
            if(healths.ContainsKey(hitArea.Health))
            {
                var time = healths[hitArea.Health];

                // For example, with Length 1 a hit at time 5 stores 6, and a contact at 5.4 is
                // refused because 6 - 5.4 > 0.
                if(time - MinInterval.Time > 0f)
                {
                    return false;
                }
            }

            // The cooldown is recorded before damage is attempted, so a hit that Health refuses
            // still starts it.
            healths[hitArea.Health] = MinInterval.Time + MinInterval.Length;
        }
        else
        {
            if(timestamps.ContainsKey(hitArea))
            {
                var time = timestamps[hitArea];

                if(time - MinInterval.Time > 0f)
                {
                    return false;
                }
            }

            timestamps[hitArea] = MinInterval.Time + MinInterval.Length;
        }
        

        var result = Damage.DoDamage(hitArea);

        OnCollision(result, collider);

        return result;
    }

    public void OnCollision(bool result, Collider2D collider)
    {
        if (result && collider.attachedRigidbody != null)
        {
            Collision?.Invoke(collider.attachedRigidbody);
        }
    }

    public void Despawn()
    {

    }

    public void Respawn()
    {
        MinInterval.MakeReady();
        timestamps.Clear();
        healths.Clear();
        enabled = true;
    }
}
