/*
 * Tries damage on every physics step that a collider stays inside this trigger, with the base
 * cooldown limiting repeats.
 */
using UnityEngine;

public class DamageAreaTriggerStay : DamageAreaBase
{
    public LayerMask LayerMask;

    private void OnTriggerStay2D(Collider2D other)
    {
        if (enabled == false)
        {
            return;
        }

        DoDamage(other);
    }
}
