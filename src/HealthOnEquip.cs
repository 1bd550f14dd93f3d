/*
 * Holds the heal amount that EquippablePickup reads when it is initialized with this equipment.
 */
using UnityEngine;

public class HealthOnEquip : MonoBehaviour
{
	public float Amount = 1;
}
