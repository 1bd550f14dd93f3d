using System;
using UnityEngine;

/// <summary>
/// One cell of the campaign map (Levels.Grid). Type None marks an empty cell.
/// </summary>
[Serializable]
public class LevelObject
{
    public LevelObjectType Type;

    /// <summary>
    /// Scene to load, key of the level's save data and localization key of its title. A teleporter's
    /// scene carries a one-character prefix before the destination level.
    /// </summary>
    public string Scene;

    public string Chapter;

    public string Name;

    public LevelObjective Objective1 = LevelObjective.Nothing;
    public LevelObjective Objective2 = LevelObjective.Nothing;
    public LevelObjective Objective3 = LevelObjective.Nothing;

    /// <summary>
    /// Links to the neighbour cell that way (up is y - 1). A link is one-directional: it lets the map
    /// move that way and unlocks that neighbour once this cell is cleared.
    /// </summary>
    public bool ConnectionUp;
    public bool ConnectionDown;
    public bool ConnectionLeft;
    public bool ConnectionRight;

    public Vector2Int Position;

    public bool EquipScreen;
}
