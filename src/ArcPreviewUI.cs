/*
 * Places a fixed set of dot transforms to preview either a fan of directions or a projectile arc
 * starting at Source. The object stays hidden until one of the preview methods activates it.
 */
using System.Diagnostics;
using UnityEngine;
using debug = UnityEngine.Debug;

public class ArcPreviewUI : MonoBehaviour
{
    public Transform Source;
    public Transform[] Dots;

    void Start()
    {
        HidePreview();
    }

    public void PreviewSpread(Vector2 direction, float spread)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < Dots.Length; i++)
        {
            // Even indices tilt by -spread degrees and odd ones by +spread. Dot i sits i
            // direction-lengths out, so with spread 10 the dots alternate -10, +10, -10 degrees
            // and dot 0 is at Source.
            float z = ((i % 2) * 2.0f - 1.0f) * spread;
            Dots[i].position = Source.position + Quaternion.Euler(0, 0, z) * (Vector3)direction * i;
        }
    }

    public void Preview(Vector2 force, float drag, float gravity = 1f, float timeStep = -1f)
    {
        gameObject.SetActive(true);
        // Used when timeStep is left at its -1 sentinel. A fixedDeltaTime of 0.02 gives steps of
        // 0.002.
        var defaultTimeStep = Player.Instance.Timeline.fixedDeltaTime / 10f;
        Vector2 velocity = force / 2.85f;
        Vector2 position = Source.position;
        if (timeStep == -1f)
        {
            timeStep = defaultTimeStep;
        }
        for (int i = 0; i < Dots.Length; i++)
        {
            // Each dot takes the position from before its step, so dot 0 is at Source and dot i
            // lies after i integration steps.
            Dots[i].position = position;
            velocity -= velocity * drag * 15f * timeStep; // Drag
            velocity.y += -62.3f * gravity;// Gravity
            position += velocity * timeStep; // Velocity
        }
    }

    public void HidePreview()
    {
        gameObject.SetActive(false);
    }
}
