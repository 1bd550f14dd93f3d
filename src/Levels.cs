using Newtonsoft.Json;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// The campaign map: Grid[x, y], x the column and y the row counted downwards. Every cell holds a
/// LevelObject; empty cells are of type None.
/// </summary>
public class Levels : SerializedScriptableObject
{
    public LevelObject[,] Grid;

    public LevelObject Find(string scene)
    {
        foreach (var levelObject in Grid)
        {
            if (levelObject.Scene == scene)
            {
                return levelObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Builds the campaign from JSON: an array of rows from the top, each an array of cells from the
    /// left, null for an empty cell. Rows must be of equal length. Each cell gets its Position from
    /// where it stands.
    /// </summary>
    public static Levels Load(string json)
    {
        var rows = JsonConvert.DeserializeObject<LevelObject[][]>(json);
        var levels = CreateInstance<Levels>();
        levels.Grid = new LevelObject[rows[0].Length, rows.Length];
        for (int y = 0; y < rows.Length; y++)
        {
            for (int x = 0; x < rows[y].Length; x++)
            {
                var levelObject = rows[y][x] ?? new LevelObject();
                levelObject.Position = new Vector2Int(x, y);
                levels.Grid[x, y] = levelObject;
            }
        }
        return levels;
    }
}
