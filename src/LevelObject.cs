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

    /// <summary>
    /// Chapter name: key of the map background and colour scheme, and of "chapter_" + lower case.
    /// </summary>
    public string Chapter;

    /// <summary>
    /// Shown on the map as it is, without localization.
    /// </summary>
    public string Name;

    /// <summary>
    /// Nothing means no objective.
    /// </summary>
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

    /// <summary>
    /// This cell's indices in Levels.Grid.
    /// </summary>
    public Vector2Int Position;

    /// <summary>
    /// Whether the equip screen comes before the level.
    /// </summary>
    public bool EquipScreen;
}
