using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An arcade character as the picker shows it. Its GameObject name is what the save stores.
/// </summary>
public class Character : MonoBehaviour
{
	public bool Enabled = true;
	/// <summary>
	/// Localization key of the name; Id + "_description" is the text's.
	/// </summary>
	public string Id;
	public Sprite Icon;
	public Sprite Portrait;
	public List<Equippable> Equipment = new List<Equippable>();
}
