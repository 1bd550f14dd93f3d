/*
 * Redeclares the sustained-contact handler so that damage is tried on each stay callback while the
 * component is enabled.
 */
using UnityEngine;

public class DamageAreaColliderStay : DamageAreaCollider
{
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (enabled == false)
        {
            return;
        }

        DoDamage(collision.collider);
    }
}
