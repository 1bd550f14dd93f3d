/*
 * Tracks a hit-point value with invulnerability windows and lifecycle events. DoDamage applies
 * scaled damage and fires change, hurt and death events, then starts an invulnerability window.
 * DoHeal adds health and reports any amount above Max. Update watches the timer to announce when
 * invulnerability ends, and Respawn restores the initial value for pooled reuse.
 */
using MelsaTia.BaseSystem;
using System.Collections.Generic;
using UnityEngine;

public class Health : ValueContainer, IRecyclable
{
    public event HealthChangedHandler HealthChanged;
    public event System.Action HealthChangedSimple;
    public event System.Action Death;
    public event System.Action StartInvulnerable;
    public event System.Action StopInvulnerable;
    public event System.Action Hurt;
    public event System.Action Healed;
    public event System.Action<Health, float> Overhealed;
    public event System.Action<Health, Damage> DeniedDamage;

    public Interval InvulnerableTimer;
    public bool DebugDamage;

    /// <summary>
    /// These per-damage-type factors are applied on top of the Damage component's own multipliers,
    /// and a factor of 0 makes that type denied.
    /// </summary>
    public Dictionary<DamageType, float> DamageScale = new Dictionary<DamageType, float>();   
    
    private float baseInvulnerableTime;
    private bool wasInvulnerable = false;

    public bool IsAlive
    {
        get
        {
            return _value > 0;
        }
    }

    public bool IsInvulnerable
    {
        get
        {
            return !InvulnerableTimer.Ready;
        }
    }

    public override void Start()
    {        
        baseInvulnerableTime = InvulnerableTimer.Length;

        //reset damage
        Value = Initial;        
    }

    public void DoHeal(float delta)
    {
        if (!IsAlive)
        {
            return;
        }

        // Overheal is computed before the add; e.g. Value 8, Max 10 and delta 5 give 3.
        var overheal = (Value + delta) - Max;

        Value += delta;

        HealthChanged?.Invoke(this, delta, null);
        HealthChangedSimple?.Invoke();
        Healed?.Invoke();

        if (overheal > 0)
        {
            Overhealed?.Invoke(this, overheal);
        }
    }

    
    public bool DoDamage(float delta, Damage source, bool ignoreInvulnerable = false)
    {
        // Invulnerable or dead targets refuse damage unless ignoreInvulnerable is set, which also
        // lets damage land on a dead target.
        if (IsInvulnerable || !IsAlive)
        {
            if (!ignoreInvulnerable)
            {
                return false;
            }
        }

        if (source != null && DamageScale.ContainsKey(source.DamageType))
        {
            delta = delta * DamageScale[source.DamageType];
        }

        if (delta == 0)
        {
            DeniedDamage?.Invoke(this, source);
            return false;
        }

        // This is captured so that Death fires only on the change from alive to dead, and
        // HealthChanged fires only if the target was alive before this hit.
        bool wasAlive = IsAlive;

        Value -= delta;
        
        if (DebugDamage)
        {
            Debug.Log("Damage from " + (source != null ? source.gameObject.name : "Artificial") + "(-" + delta + ")");
        }

        if (HealthChanged != null && wasAlive)
        {
            HealthChanged(this, -delta, source);
        }

        HealthChangedSimple?.Invoke();

        Hurt?.Invoke();

        if (wasAlive && !IsAlive && Death != null)
        {
            Death();
        }

        // Only a hit that lands outside invulnerability starts a new window; forced hits during a
        // window leave the running timer untouched.
        if (IsInvulnerable == false)
        {
            DoMakeInvulnerable();
            StartInvulnerable?.Invoke();
        }

        return true;
    }

    public void DoMakeInvulnerable()
    {
        DoMakeInvulnerable(baseInvulnerableTime);
    }

    public void DoMakeInvulnerable(float time)
    {
        InvulnerableTimer.Length = time;
        InvulnerableTimer.Reset();
    }

    public void Despawn()
    {
     
    }

    public void Respawn()
    {
        _value = Initial;             
    }

    private void Update()
    {
        // Fires once, on the frame the timer becomes ready after having been running.
        if (wasInvulnerable && IsInvulnerable == false)
        {
            StopInvulnerable?.Invoke();
        }

        wasInvulnerable = IsInvulnerable;
    }

    public override string GetText()
    {
        return Mathf.FloorToInt(Value).ToString() + " / " + Mathf.FloorToInt(Max).ToString();
    }
}
