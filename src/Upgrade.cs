/// <summary>
/// Base of the upgrades: passive items whose Equip changes the player. Level-up offers them.
/// </summary>
public class Upgrade : Equippable
{
}
