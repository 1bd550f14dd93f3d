using UnityEngine;

/// <summary>
/// Base of every item a player can hold: weapons, ultimates, upgrades, abilities and the shop's
/// special items. Items are child objects of the EquippableManager.
/// </summary>
public class Equippable : MonoBehaviour
{
	public Sprite Icon;
	public int EquipCost = 1;
	public EquippableType EquippableType;
	public bool Hidden;
	public bool IsEquipped;

	public string Id => name;

	/// <summary>
	/// Gives the item to the player: adds it to the player's equipped items and raises its Equipped
	/// event. Subclasses apply their effect after calling this.
	/// </summary>
	public virtual void Equip(Player player)
	{
		player.EquippedItems.Add(this);
		player.Equipped?.Invoke(player, this);
	}
}
