/*
 * Receives knockback from a Pushback at most once per Interval. The push is an impulse through the
 * Chronos timeline's rigidbody when one exists, and through the plain Rigidbody2D otherwise. If
 * both SourceVelocityMultiplier and the velocity are nonzero, the scaled velocity is used.
 * Otherwise the target is pushed by Force either away from the source's position or along its
 * fixed Direction.
 */
using Chronos;
using UnityEngine;

public class Pushbackable : MonoBehaviour
{
    public float Force = 1000f;
    public Rigidbody2D Rigidbody2D;
    public Collider2D Collider;
    public Interval Interval;
    public bool DebugPushback = false;

    private Timeline timeline;

    private void OnEnable()
    {
        timeline = GetComponent<Timeline>();
    }

    public bool DoPushback(Pushback pushback, Vector2 velocity)
    {
        if (Interval.Ready == false)
        {
            return false;
        }

        if (DebugPushback)
        {
            Debug.Log("Pushback: " + pushback + " : " + velocity * pushback.SourceVelocityMultiplier);
        }

        // For example, velocity (1,0) with multiplier 0.5 gives an impulse of (0.5,0).
        if (Mathf.Abs(pushback.SourceVelocityMultiplier) > 0.01f && velocity.magnitude > 0f)
        {
            if (timeline != null)
            {
                timeline.rigidbody2D.AddForce(velocity * pushback.SourceVelocityMultiplier, ForceMode2D.Impulse);
            }
            else
            {
                Rigidbody2D.AddForce(velocity * pushback.SourceVelocityMultiplier, ForceMode2D.Impulse);
            }
        }
        else if(pushback.Direction == Vector3.zero && Collider != null)
        {
            // With no fixed direction, the push points from the source's position to this
            // collider's center and is scaled by Force.
            var pos = Collider.bounds.center;
            var projPos = pushback.transform.position;
            var posDiff = pos - projPos;

            // If the two positions coincide there is no direction, so no force is applied, but the
            // interval still resets.
            if (posDiff.magnitude > 0f)
            {
                var moveVelocity = posDiff.normalized * Force;

                if (timeline != null)
                {
                    timeline.rigidbody2D.AddForce(moveVelocity, ForceMode2D.Impulse);
                }
                else
                {
                    Rigidbody2D.AddForce(moveVelocity, ForceMode2D.Impulse);
                }
            }
        }
        else
        {
            var moveVelocity = pushback.Direction * Force;

            if (timeline != null)
            {
                timeline.rigidbody2D.AddForce(moveVelocity, ForceMode2D.Impulse);
            }
            else
            {
                Rigidbody2D.AddForce(moveVelocity, ForceMode2D.Impulse);
            }
        }

        Interval.Reset();

        return true;
    }
}
