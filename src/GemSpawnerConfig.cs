/*
 * Asset holding GemSpawner's tuning: the four pooled prefabs, drop forces, gem count and big-gem
 * odds, heart chance with its cooldown and miss bonus, and the charge threshold and cooldown.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GemSpawnerConfig", menuName = "demons-unity/GemSpawnerConfig", order = 0)]
public class GemSpawnerConfig : ScriptableObject
{
    public PoolObject SmallGem;
    public PoolObject BigGem;
    public PoolObject Heart;
    public PoolObject Charge;

    public float RandomForce = 1000f;
    public float RandomForceDrop = 1000f;
    public float VelocityScale = 60f;
    public float VelocityScaleDrop = 100f;
    public float Torque = 100f;
    public float BigChance = 0.1f;
    public float Multiplier = 1f;
    /// <summary>
    /// Gems per point of max health, capped at 10 points, before the combo multiplier.
    /// </summary>
    public float HealthScale = 3f;

    public float HeartChance = 0.1f;
    public float HeartCooldown = 12f;
    public float ExtraHeartDropChanceIncrease = 0.02f;

    public float ChargeDropThreshold = 25f;
    public float ChargeDropCooldown = 10f;
}
