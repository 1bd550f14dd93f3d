/*
 * Turns a hit into a loss of health. DoDamage multiplies Amount by the hit area's general and
 * type-specific multipliers and by an optional global scaler, then passes the result to Health.
 * Its events are raised only when Health accepts the damage.
 */
using System;
using UnityEngine;

public class Damage : MonoBehaviour
{
    public event Action DamageDone;
    public event Action<HitArea> DamageDoneDetails;

    public DamageType DamageType;
    public float Amount = 1;
    public string DamageScaleKey = "";
    public Vector2 HitVelocity = Vector3.zero;
    public GameObject Source;
    public Rigidbody2D MotionSource;

    public bool DoDamage(HitArea hitArea)
    {
        var multiplier = hitArea.Multiplier;

        if(DamageType == DamageType.Physical)
        {
            multiplier *= hitArea.PhysicalMultiplier;
        }
        if(DamageType == DamageType.Fire)
        {
            multiplier *= hitArea.FireMultiplier;
        }
        if(DamageType == DamageType.Laser)
        {
            multiplier *= hitArea.LaserMultiplier;
        }
        if(DamageType == DamageType.Lightning)
        {
            multiplier *= hitArea.LightningMultiplier;
        }

        // A key with no registered scaler leaves the multiplier unchanged.
        var scaleItem = DamageScaler.Get(DamageScaleKey);

        if(scaleItem != null)
        {
            multiplier *= scaleItem.Value;
        }

        // Out-of-bounds damage bypasses invulnerability. For example, Fire damage with Amount 2,
        // Multiplier 1.5, FireMultiplier 2 and no scaler entry deals 6.
        var result = hitArea.Health.DoDamage(Amount * multiplier, this, DamageType == DamageType.OutOfBounds);

        if(result)
        {
            DamageDone?.Invoke();
            DamageDoneDetails?.Invoke(hitArea);
            hitArea.OnHurt();
        }

        return result;
    }
}
