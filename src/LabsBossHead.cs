/*
 * Moves a boss head vertically to follow the player. Every physics step it accelerates toward a
 * height offset from the player and pulls in hard if it strays beyond MaxOffset. Damping always
 * applies. Movement starts only after Begin, and subclasses steer it through the track flag and
 * MaxSpeed.
 */
using UnityEngine;

public class LabsBossHead : MonoBehaviour
{
    public float Acceleration = 10;
    public float MaxSpeed = 10;
    public float Damp = 5;
    public float Offset = -5;
    public float MaxOffset = 8;

    public Health Health;
    public Animator Animator;
    public Chronos.Timeline Timeline;
    public BossHealthBar HealthBar;
    public BossExplosion BossExplosion;

    /// <summary>
    /// Vertical speed in units per timeline second. It keeps integrating and decaying while
    /// tracking is off or the head is dead, so the head coasts to a stop.
    /// </summary>
    float velocity = 0;
    protected Player player;
    bool started;
    protected bool track = true;

    public virtual void Start()
    {
        WaitForPlayer.Wait(p => player = p);
        Health.Death += () => BossExplosion.Explode();
    }

    public virtual void Begin()
    {
        started = true;
        HealthBar.Visible = true;
    }

    public void FixedUpdate()
    {
        if (player == null || !started) return;

        if (Health.IsAlive && track)
        {
            // With the default Offset of -5, offset is zero when the player is 5 units above the
            // head, and the ±1 band checked below acts as a dead zone.
            float offset = player.transform.position.y - (transform.position.y - this.Offset);

            // Beyond MaxOffset the head is also lerped directly toward MaxOffset from the player
            // by fixedDeltaTime × 8 per step, on top of its velocity.
            if (offset > MaxOffset)
                transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, player.transform.position.y - MaxOffset, transform.position.z), Timeline.fixedDeltaTime * 8);

            if (offset < -MaxOffset)
                transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, player.transform.position.y + MaxOffset, transform.position.z), Timeline.fixedDeltaTime * 8);

            // Acceleration is added only while speed is under MaxSpeed, so a single step can push
            // it slightly past the cap.
            if (offset > 1 && Mathf.Abs(velocity) < MaxSpeed)
                velocity += Acceleration * Timeline.fixedDeltaTime;

            if (offset < -1 && Mathf.Abs(velocity) < MaxSpeed)
                velocity -= Acceleration * Timeline.fixedDeltaTime;
        }

        transform.position += Vector3.up * velocity * Timeline.fixedDeltaTime;
        // Each step removes Damp × fixedDeltaTime of the velocity, for example 10% per 0.02 s step
        // with Damp 5.
        velocity -= velocity * Damp * Timeline.fixedDeltaTime;
    }
}
