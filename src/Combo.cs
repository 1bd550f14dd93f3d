/*
 * Runs a combo meter that currency pickups fill. Each pickup adds its amount to Value and restarts
 * the decay pause. FixedUpdate shrinks Value in proportion to Level, and moves Level up on
 * reaching LevelMax or down on reaching zero, raising the matching event. Every physics step it
 * also pushes the level-based Multiplier into the GemSpawner, so a higher combo level yields more
 * gems per kill.
 */
using UnityEngine;
using UnityEngine.Events;

public class Combo : MonoBehaviour
{
    [Header("Components")]
    public GemSpawner GemSpawner;
    public AttractAction Attract;

    [Header("Parameters")]
    public float Value;
    public float ValueDecay = 0.1f;
    public Interval DecayPause;

    public int Level = 1;
    public float LevelMultiplierIncrease = 0.1f;
    public float LevelMaxIncrease = 10f;
    public float BaseLevelMax = 10f;

    [Header("Parameters")]
    public UnityEvent UELevelDown;
    public UnityEvent UELevelUp;

    public float Multiplier {
        get {
            // Level 3 with the default increase of 0.1 gives 1.3; at Level 0 it is 1.
            return 1f + Level * LevelMultiplierIncrease;
        }
    }

    public float LevelMax {
        get {
            return BaseLevelMax + Level * LevelMaxIncrease;
        }
    }

    public void DoReset()
    {
        // This resets to Level 0 rather than the field's default of 1, so LevelMax drops back to
        // BaseLevelMax.
        Level = 0;
        Value = 0f;
        UELevelDown.Invoke();
    }

    public void OnPickup(BasePickup pickup, Player player)
    {
        if (pickup is CurrencyPickup)
        {
            Value += ((CurrencyPickup)pickup).Amount;
            DecayPause.Reset();
        }
    }

    private void LevelDown()
    {
        Level = Mathf.Max(0, Level - 1);

        if (Level > 0) {
            // LevelMax here uses the already lowered level: going from Level 2 to 1 with the
            // defaults gives 20 / 2 = 10.
            Value = LevelMax / 2;
        } else {
            Value = 0f;
        }
        UELevelDown.Invoke();
    }

    private void LevelUp()
    {
        // Value is set from the current LevelMax before Level rises: from Level 1 with the
        // defaults, 20 * 0.25 = 5, then Level becomes 2.
        Value = LevelMax * 0.25f;
        Level++;
        UELevelUp.Invoke();
    }

    void FixedUpdate()
    {
        if (DecayPause.Ready)
        {
            // The decay is proportional to Value and to Level, so at Level 0 nothing decays, and
            // the result never goes below 0.
            Value = Mathf.Max(0f, Value - Value * Level * ValueDecay * Time.fixedDeltaTime);
        }

        if (Value <= 0f && Level > 0)
        {
            LevelDown();
        }

        if (Value >= LevelMax)
        {
            LevelUp();
        }

        GemSpawner.Multiplier = Multiplier;
    }
}
