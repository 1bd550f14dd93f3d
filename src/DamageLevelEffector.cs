/*
 * Defines the two ways damage can scale (multiply or add) and the damage types with fixed numeric
 * codes.
 */
using UnityEngine;
using Chronos;
using Tweening;

public enum DamageScaleMode
{
    Multiply,
    Add
}

public enum DamageType
{
    Physical = 0,
    Fire = 1,
    Laser = 2,
    Explosion = 3,
    Lightning = 4,
    OutOfBounds = 99,
}
