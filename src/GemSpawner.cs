/*
 * Drops gems, hearts and ultimate charge pickups where a Health dies. Each is drawn from an object
 * pool and pushed with a random force plus the velocity of the damage's motion source. Start
 * copies the tuning values from the config into public fields that can change at runtime (Combo
 * writes Multiplier every physics step), then fetches the pools. Hearts drop by a chance scaled by
 * max health and held back by a cooldown, with a bonus that grows after failed rolls. Charge drops
 * once enough max health has been killed, unless the ultimate power is already at its highest
 * count of uses.
 */
using System;
using Chronos;
using UnityEngine;
using UnityEngine.Events;
using UnityRandom = UnityEngine.Random;

public class GemSpawner : MonoBehaviour
{
	public GemSpawnerConfig Config;

    [NonSerialized]
    public float HeartChance;
    [NonSerialized]
    public float HeartCooldown;
    [NonSerialized]
    public float BigChance;
    [NonSerialized]
    public float Multiplier;
    [NonSerialized]
    public float ChargeDropThreshold;
    [NonSerialized]
    public float ChargeDropCooldown;

    public RogueliteGame RogueliteGame;
    public Timeline Timeline;

    private float lastHeart = 0f;
    /// <summary>
    /// Bonus added to the heart chance after each failed roll once the cooldown has passed; it is
    /// cleared when a heart drops.
    /// </summary>
    private float extraHeartDropChance = 0f;
    /// <summary>
    /// Sum of killed max health since the last charge drop, or since the ultimate power was last at
    /// its highest count of uses.
    /// </summary>
    private float chargeAccumulator = 0f;
    private float lastCharge;

    private ObjectPool smallGem;
    private ObjectPool bigGem;
    private ObjectPool heart;
    private ObjectPool charge;

    void Start()
    {
        HeartChance = Config.HeartChance;
        HeartCooldown = Config.HeartCooldown;
        Multiplier = Config.Multiplier;
        BigChance = Config.BigChance;
        ChargeDropThreshold = Config.ChargeDropThreshold;
        ChargeDropCooldown = Config.ChargeDropCooldown;

        smallGem = ObjectPoolManager.GetPool(Config.SmallGem);
        bigGem = ObjectPoolManager.GetPool(Config.BigGem);
        heart = ObjectPoolManager.GetPool(Config.Heart);
        charge = ObjectPoolManager.GetPool(Config.Charge);

        if (RogueliteGame != null)
        {
            RogueliteGame.UEStartLevel.AddListener((d) =>
            {
                // Restarting the heart cooldown at each level start holds back heart drops for
                // HeartCooldown seconds into the level.
                lastHeart = Timeline.time;
            });
        }
    }

    public void DoSpawn(Health health, Damage damage)
    {
        Vector2 position = health.transform.position;
        Vector2 velocity = Vector3.zero;

        if (damage != null)
        {
            velocity = damage.MotionSource == null ? Vector2.zero : damage.MotionSource.velocity;
        }

        // Max 10 with HeartChance 0.1 gives 0.2, plus the bonus.
        var heartDropChance = health.Max / 5 * HeartChance + extraHeartDropChance;
        // Enemies with Max of 1 or less never drop hearts and never grow the bonus.
        if (health.Max > 1 && UnityRandom.value <= heartDropChance && Timeline.time - lastHeart >= HeartCooldown)
        {
            var pooled = heart.Instantiate(position, Quaternion.identity);
            pooled.GetComponent<Timeline>().rigidbody2D.AddForce(UnityRandom.insideUnitCircle * Config.RandomForceDrop + velocity * Config.VelocityScale);
            lastHeart = Timeline.time;
            extraHeartDropChance = 0f;
        } else if (health.Max > 1 && Timeline.time - lastHeart >= Config.HeartCooldown)
        {
            // With the default increase, each such miss adds 0.02 to the next roll.
            extraHeartDropChance += Config.ExtraHeartDropChanceIncrease;
        }

        // Max is capped at 10: with Multiplier 1 and HealthScale 3, a Max 4 enemy gives floor(12)
        // = 12 gems, and any Max of 10 or more gives 30.
        int count = Mathf.FloorToInt(Multiplier * Mathf.Min(10, health.Max) * Config.HealthScale);

        Spawn(position, velocity * Config.VelocityScale, count);

        // With no ultimate equipped, charge is not tracked at all.
        if (Player.Instance.UltimateAction.Ultimate == null)
        {
            return;
        }

        chargeAccumulator += health.Max;

        var maxUltimateUses = Mathf.FloorToInt(Player.Instance.UltimatePower.Max / Player.Instance.UltimateAction.Ultimate.Cost);
        var ultimateUses = Mathf.FloorToInt(Player.Instance.UltimatePower.Value / Player.Instance.UltimateAction.Ultimate.Cost);

        // With Max 100 and Cost 50 the highest count is 2 uses; once power covers both, the
        // accumulator and the charge cooldown start over, so no charge piles up while the ultimate
        // is full.
        if (ultimateUses == maxUltimateUses)
        {
            chargeAccumulator = 0f;
            lastCharge = Timeline.time;
        }

        // With the default threshold of 25, three Max 10 kills (30) drop one charge if more than
        // ChargeDropCooldown seconds have passed since the last one.
        if (chargeAccumulator > ChargeDropThreshold && Timeline.time - lastCharge > ChargeDropCooldown)
        {
            var pooled = charge.Instantiate(position, Quaternion.identity);
            pooled.GetComponent<Timeline>().rigidbody2D.AddForce(UnityRandom.insideUnitCircle * Config.RandomForceDrop + velocity * Config.VelocityScaleDrop);
            lastCharge = Timeline.time;
            chargeAccumulator = 0f;
        }
    }

    public void Spawn(Vector2 center, Vector2 velocity, int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each gem rolls big or small on its own, using BigChance.
            var pool = UnityRandom.value <= BigChance ? this.bigGem : this.smallGem;
            var pooled = pool.Instantiate(center, Quaternion.AngleAxis(UnityRandom.Range(0, 360), Vector3.forward));
            var gem = pooled.GetComponent<Timeline>().rigidbody2D;

            gem.AddTorque(UnityRandom.Range(-Config.Torque, Config.Torque));
            // The sum is scaled by 75; the velocity passed in by DoSpawn was already multiplied by
            // VelocityScale.
            gem.AddForce((UnityRandom.insideUnitCircle * Config.RandomForce + velocity) * 75f);
        }
    }
}
