/*
 * Moves the camera by a spring-driven velocity that static Kick calls add to. Its strength follows
 * the screen shake option, which is read again on each options save.
 */
using UnityEngine;

public class CameraKick : StoreConsumer<Options>
{
    public float Spring = 100;
    public float Distance = 1;
    public float Damp = 5;
    public float Multiplier = 1;
    private Vector2 velocity = Vector2.zero;

    private static CameraKick instance;

    public override void InitializeStore(Options options)
    {
        Multiplier = options.ScreenShake;
        options.Saved += (o,e) => Multiplier = options.ScreenShake;
    }

    void FixedUpdate()
    {
        velocity -= velocity * Damp * Time.fixedDeltaTime;
        // A spring term pulls the velocity's length toward Distance after damping. Position then
        // moves by the velocity times Multiplier.
        var diff = (velocity.normalized * (velocity.magnitude - Distance)) * Spring * Time.fixedDeltaTime;
        velocity -= diff;
        transform.position += (Vector3)velocity * Multiplier * Time.fixedDeltaTime;
    }

    private void AddForce(Vector2 force) {
        velocity += force;
    }

    public static void Kick(Vector2 kick) {
        if (instance == null) {
            instance = FindObjectOfType<CameraKick>();
        }
        if (instance == null) return;
        instance.AddForce(kick);
    }
}
