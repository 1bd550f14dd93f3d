/*
 * Lists level objectives: flawless, no weapon, no ultimate, or nothing.
 */
using TMPro;
using UnityEngine;

public enum LevelObjective
{
    Flawless,
    NoWeapon,
    NoUltimate,
    Nothing,
}
