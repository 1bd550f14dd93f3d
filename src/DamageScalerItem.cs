/*
 * Holds one named multiplier, which Damage reads through DamageScaler by Key.
 */
using UnityEngine;

public class DamageScalerItem : MonoBehaviour
{
    public string Key = "";
    public float Value;
}
