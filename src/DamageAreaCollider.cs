/*
 * Used for solid colliders: it tries damage both on first contact and on every step of sustained
 * contact, and the base cooldown limits how often damage repeats.
 */
using UnityEngine;

public class DamageAreaCollider : DamageArea
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (enabled == false)
        {
            return;
        }

        DoDamage(collision.collider);
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (enabled == false)
        {
            return;
        }

        DoDamage(collision.collider);
    }
}
