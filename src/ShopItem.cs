using UnityEngine;

/// <summary>
/// Shop data of the Equippable on the same object: price, which shop sells it and what must be
/// bought first.
/// </summary>
public class ShopItem : MonoBehaviour
{
    /// <summary>
    /// Price in gems.
    /// </summary>
    public int Cost;

    /// <summary>
    /// Index of the shop that sells it ("Boneyard Shop", "Factory Shop", "Pusworks Shop", "Labs Shop",
    /// "Inferno Shop"); -1 for every shop.
    /// </summary>
    public int ShopId = -1;

    /// <summary>
    /// Comma-separated ids that must be bought first; null or empty for none.
    /// </summary>
    public string Requires;

    /// <summary>
    /// Equipment load that buying it adds to the save.
    /// </summary>
    public int EquipmentLoad;

    /// <summary>
    /// Set by the shop from the save's bought list; owned items cannot be bought.
    /// </summary>
    public bool Owned;

    /// <summary>
    /// The id the save's bought list holds: the same as the Equippable's.
    /// </summary>
    public string Id => name;

    /// <summary>
    /// Adds what the item gives to the save and marks it owned. The shop spends the price and adds
    /// the id to the bought list itself.
    /// </summary>
    public void Purchase(Save save)
    {
        save.EquipmentLoad += EquipmentLoad;
        Owned = true;
    }
}
