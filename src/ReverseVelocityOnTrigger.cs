/*
 * Bounces projectiles back. The first time a pooled projectile's rigidbody enters this trigger,
 * its velocity is negated and its layer is switched to LayerName. Each rigidbody is reversed only
 * once until Despawn clears the list.
 */
using MelsaTia.BaseSystem;
using System.Collections.Generic;
using UnityEngine;

public class ReverseVelocityOnTrigger : MonoBehaviour, IRecyclable
{
    public string LayerName = "";

    private List<Rigidbody2D> reversed = new List<Rigidbody2D>();

    private void OnTriggerEnter2D(Collider2D other)
    {
        var rb = other.attachedRigidbody;
        if (rb == null || reversed.Contains(rb) || rb.GetComponent<ProjectilePoolObject>() == null)
        {
            return;
        }

        rb.velocity = -rb.velocity;

        reversed.Add(rb);

        other.gameObject.layer = LayerMask.NameToLayer(LayerName);        
    }

    public void Respawn()
    {            
        
    }

    public void Despawn()
    {
        reversed.Clear();
    }
}
