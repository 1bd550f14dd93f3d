/*
 * Applies damage when a collider enters this trigger, unless the component is disabled.
 */
using UnityEngine;

public class DamageArea : DamageAreaBase
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (enabled == false)
        {
            return;
        }

        DoDamage(collider);
    }
}
