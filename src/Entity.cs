/*
 * Base for pooled combatants. Start wires up the pools and a health listener, so damage flashes
 * the sprite and the first lethal hit runs OnDeath, which spawns an effect and a flung corpse and
 * then despawns. FixedUpdate recolours the outline from invulnerability and health.
 */
using System;
using UnityEngine;

using Chronos;

public class Entity : PoolObject
{
    [Header("Components")]
    public Health Health;
    public Stun Stun;
    public FlashSprite FlashSprite;
    public Timeline Timeline;

    [Header("Effects")]
    public PoolObject DeathEffect;
    public PoolObject Corpse;
    public Sprite CorpseSprite;

    [Header("Messages")]
    public PlayerMessageUI MessagePrefab;
    ObjectPool deathEffectOP;
    ObjectPool corpseOP;
    ObjectPool messageOP;
    
    public float HealthFlashThreshold = 3;
    bool wasAlive = true;

    public virtual void Start()
    {
        deathEffectOP = ObjectPoolManager.GetPool(DeathEffect);
        corpseOP = ObjectPoolManager.GetPool(Corpse);
        
        // A message pool is optional. If GetPool throws, messageOP stays null and Message does
        // nothing.
        try
        {
            messageOP = ObjectPoolManager.GetPool(MessagePrefab);
        }
        catch
        {
            messageOP = null;
        }
        
        Health.HealthChanged += (h, d, s) =>
            {
                if (d < 0)
                    OnTakeDamage();
                
                // wasAlive makes death fire once per life. Further damage while already dead skips
                // OnDeath until Respawn resets the flag.
                if (d < 0 && !Health.IsAlive && wasAlive)
                {
                    OnDeath();
                }
                wasAlive = Health.IsAlive;
            };
    }
    
    protected Color altOutlineColor = Color.black;

    public virtual void UpdateOutline()
    {
        if (!Health.InvulnerableTimer.Ready)
        {
            // While invulnerable, the outline is grey for the first 0.1 s of every 0.25 s cycle.
            FlashSprite.OutlineColor = (Timeline.time % 0.25f < 0.1f ? new Color(0.7f, 0.7f, 0.7f, 1) : altOutlineColor);
        }
        else if (Health.Value <= HealthFlashThreshold)
        {
            // At or below HealthFlashThreshold (default 3), the outline is grey whenever the
            // remainder exceeds 0.1, which is 0.2 s of every 0.3 s.
            FlashSprite.OutlineColor = (Timeline.time % 0.3f > 0.1f ? new Color(0.7f, 0.7f, 0.7f, 1) : altOutlineColor);
        }
        else
        {
            FlashSprite.OutlineColor = altOutlineColor;
        }
    }

    public virtual void FixedUpdate()
    {
        UpdateOutline();
    }

    public virtual void OnDeath()
    {
        deathEffectOP.Instantiate(transform.position, DeathEffect.transform.rotation);

        var corpse = corpseOP.Instantiate(transform.position, DeathEffect.transform.rotation);
        
        corpse.GetComponent<SpriteRenderer>().sprite = CorpseSprite;
        corpse.GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.value * 300);
        corpse.GetComponent<Rigidbody2D>().AddForce((Vector2.up + UnityEngine.Random.insideUnitCircle) * 300);
        
        Despawn(false);
    }

    public virtual void OnTakeDamage()
    {
        FlashSprite.DoFlash();
    }

    public override void Respawn()
    {
        wasAlive = true;
		base.Respawn();
	}
    
    public void Message(string text, bool local = true)
    {
        if (messageOP == null) return;

        // When local, the message is parented to this entity. Otherwise it is parented to the
        // world canvas.
        var message = messageOP.Instantiate(transform.position + Vector3.up * 0.65f, Quaternion.identity, local ? transform : Game.Instance.WorldCanvas.transform) as PlayerMessageUI;
        message.Initialize(text);
    }
}
