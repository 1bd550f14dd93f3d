/*
 * Marks a collider as damageable by linking it to a Health and holding the per-type multipliers
 * that Damage reads. OnHurt relays successful hits to listeners.
 */
using System;
using UnityEngine;

public class HitArea : MonoBehaviour
{
    public Health Health;
    public float Multiplier = 1f;
    public float PhysicalMultiplier = 1f;
    public float FireMultiplier = 1f;
    public float LaserMultiplier = 1f;
    public float LightningMultiplier = 1f;

    public event Action Hurt;

    public void OnHurt()
    {
        Hurt?.Invoke();
    }
}
