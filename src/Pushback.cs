/*
 * Knocks back rigidbodies that a damage area hits. Start subscribes DoPushback to the area's
 * Collision event, and DoPushback hands a direction to the target's Pushbackable. A fixed
 * Direction is used when it is set; otherwise the direction is this object's movement since the
 * last physics step.
 */
using MelsaTia.BaseSystem;
using Sirenix.OdinInspector;
using UnityEngine;

public class Pushback : MonoBehaviour, IRecyclable
{
    public DamageAreaBase DamageArea;
    public Vector3 Direction = Vector3.zero;
    public float SourceVelocityMultiplier = 0.5f;

    private Vector2 velocity = Vector2.zero;
    Vector2 position = Vector2.zero;

    private void FixedUpdate()
    {
        if (Direction == Vector3.zero)
        {
            // This is the displacement per step; below 0.01 units it falls back to the forward
            // axis, so a stationary source still has a direction.
            velocity = (Vector2)transform.position - position;

            if (Mathf.Abs(velocity.magnitude) < 0.01f)
            {
                velocity = transform.forward;
            }

            position = transform.position;
        }
    }

    private void Start()
    {
        position = transform.position;

        if (DamageArea == null)
        {
            DamageArea = GetComponent<DamageArea>();
        }

        if (DamageArea != null)
        {
            DamageArea.Collision += DoPushback;
        }
    }

    private void OnDestroy()
    {
        if (DamageArea != null)
        {
            // Unsubscribing stops the area's event from keeping a reference to this component.
            DamageArea.Collision -= DoPushback;
        }
    }

    public void DoPushback(Rigidbody2D other)
    {
        var item = other.GetComponent<Pushbackable>();

        if (item != null)
        {
            item.DoPushback(this, Direction != Vector3.zero ? (Vector2)Direction.normalized : velocity.normalized);
        }
    }

    public void Respawn()
    {
        position = transform.position;
        velocity = transform.forward;
    }

    public void Despawn()
    {
        
    }

    [Button]
    private void GetComponents()
    {
        DamageArea = GetComponentInChildren<DamageArea>();
    }
}
