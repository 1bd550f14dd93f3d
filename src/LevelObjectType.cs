/*
 * Lists the kinds of level object, from ordinary levels to shops, bosses and teleporters.
 */
using TMPro;
using UnityEngine;

public enum LevelObjectType
{
    None,
    Level,
    Shop,
    Boss,
    Gateway,
    Endless,
    Teleporter,
    Dummy,
    Tutorial
}
