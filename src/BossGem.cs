/*
 * Reward gem left by a boss. Release detaches it from its parent, plays the release animation and
 * lets FixedUpdate ease it toward Destination. From then on, the first trigger contact from an
 * object with a Player among its parents adds RewardGems to that player's currency.
 */
using UnityEngine;
using Chronos;

public class BossGem : MonoBehaviour
{
    public Animator Animator;
    public Vector3 Destination = Vector3.zero;
    public int RewardGems = 1000;
    public bool PickedUp = false;
    public Timeline Timeline;

    private bool released = false;

    public void Release()
    {
        transform.SetParent(null);
        transform.rotation = Quaternion.identity;
        Animator.SetTrigger("Release");
        released = true;
    }

    private void FixedUpdate()
    {
        if (released)
        {
            // Covers a share of the remaining distance each step, so it slows as it nears
            // Destination.
            transform.position = Vector3.Lerp(transform.position, Destination, Timeline.fixedDeltaTime * 5.0f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!released)
        {
            return;
        }

        // A gem pays once, whichever collider of the player touches it first.
        if (!PickedUp && other.GetComponentInParent<Player>() != null)
        {
            PickedUp = true;
            Animator.SetTrigger("Pickup");
            other.GetComponentInParent<Player>().Currency.Add(RewardGems, false);
        }
    }
}
