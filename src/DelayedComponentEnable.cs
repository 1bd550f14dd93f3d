/*
 * Turns a component off at Start, turns it back on after Time seconds, and then removes itself.
 * Apply replaces any earlier instance on the object with a new one for the given component and
 * delay.
 */
using UnityEngine;

public class DelayedComponentEnable : MonoBehaviour
{
    public Component Component;
    public float Time = 1;

    private void Start()
    {
        // 3D colliders are not Behaviours, so they get their own branch. Collider2D and scripts go
        // through the Behaviour branch.
        if (Component is Collider)
        {
            (Component as Collider).enabled = false;
        }

        if (Component is Behaviour)
        {
            (Component as Behaviour).enabled = false;
        }

        Invoke(nameof(ReEnable), Time);
    }

    private void ReEnable()
    {
        if (Component is Collider)
        {
            (Component as Collider).enabled = true;
        }

        if (Component is Behaviour)
        {
            (Component as Behaviour).enabled = true;
        }

        Destroy(this);
    }

    public static void Apply(GameObject gameObject, Component component, float time)
    {
        var existing = gameObject.GetComponents<DelayedComponentEnable>();
        foreach (var comp in existing)
        {
            Destroy(comp);
        }

        // Start runs later than AddComponent, so the fields set here are in place when Start reads
        // them.
        var delayed = gameObject.AddComponent<DelayedComponentEnable>();
        delayed.Component = component;
        delayed.Time = time;
    }
}
