/*
 * Fires an instant beam each time the pooled object respawns. A circle cast collects hits and
 * damages them nearest first, and targets that die from the hit let the beam pass on. The beam
 * stops at the first target that survives or, if StopOnNonHealth is set, at the first collider
 * without a HitArea. The beam sprite is then stretched and the end sprite placed at the stopping
 * distance.
 */
using MelsaTia.BaseSystem;
using System.Linq;
using UnityEngine;

public class BeamDamage : MonoBehaviour, IRecyclable
{       
    public SpriteRenderer Beam, End;
    public LayerMask LayerMask;
    public Damage Damage;
    public ObjectPoolClient HitEffect;
    public Pushback Pushback;
    public bool StopOnNonHealth;
    public float Range = 10f;
    public float Radius = 0.5f;
        
    public void Despawn()
    {
    }

    public void Respawn()
    {
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, Radius, transform.forward, Range, LayerMask);

        // The end sprite shows only when a living target blocks the beam.
        End.enabled = false;

        // Hits are sorted by distance so that damage is applied in order along the beam.
        var sortedHits = from rch in hits orderby rch.distance select rch;

        var range = Range;

        foreach (var hit in sortedHits)
        {
            var hitArea = hit.collider.GetComponent<HitArea>();

            if (hitArea == null)
            {
                if (StopOnNonHealth == false)
                {                  
                    continue;
                }
                else
                {
                    range = hit.distance;
                    break;
                }
            }

            Damage.DoDamage(hitArea);
            HitEffect.Instantiate(hit.point, HitEffect.Prefab.transform.rotation);

            if (hitArea.Health.IsAlive)
            {
                // The length becomes the hit distance plus Radius, e.g. 4 + 0.5 = 4.5.
                range = hit.distance + Radius;
                End.enabled = true;

                var rb2d = hitArea.GetComponentInParent<Rigidbody2D>();

                if (Pushback != null && rb2d != null)
                {
                    Pushback.Direction = transform.forward;
                    Pushback.DoPushback(rb2d);
                }
                break;
            }
        }

        Beam.size = new Vector2(range, Beam.size.y);
        End.transform.localPosition = Vector3.forward * range;
    }
}
