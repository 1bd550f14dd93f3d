/*
 * Lists the kinds of equippable, and declares a callback that pairs a player with an equippable.
 */
using System;
using UnityEngine;

[Serializable]
public enum EquippableType
{
    Weapon,
    Ultimate,
    Upgrade,
    Ability,
    Special
}

public delegate void EquippableHandler(Player player, Equippable equippable);
