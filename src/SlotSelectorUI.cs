/*
 * Opens the save-slot screen. It counts the grid cells that are levels, bosses, tutorials or
 * gateways as the total for progress. It then loads the saves stored under Save0 to Save2 into new
 * copies of the save prefab and fills each slot when its load finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotSelectorUI : MonoBehaviour
{
    public Selectable DefaultSelected;
    public Save SavePrefab;
    public SlotUI[] Slots;
    public Levels Levels;

	void Start()
    {
        Game.Instance.FadeIn();
        Game.Instance.EventSystem.SetSelectedGameObject(DefaultSelected.gameObject);

        int levelCount = 0;
        for (int y = 0; y < Levels.Grid.GetLength(1); ++y)
        {
            for (int x = 0; x < Levels.Grid.GetLength(0); ++x)
            {
                if (Levels.Grid[x, y].Type == LevelObjectType.Level || Levels.Grid[x, y].Type == LevelObjectType.Boss
                    || Levels.Grid[x, y].Type == LevelObjectType.Tutorial || Levels.Grid[x, y].Type == LevelObjectType.Gateway)
                {
                    levelCount++;
                }
            }
        }

        for (var i = 0; i < 3; i++)
        {
            // The index is copied because the callback runs after the load, when the loop variable
            // may have moved on.
            var slot = i;
            var save = Instantiate(SavePrefab);
            Game.Instance.Platform.Storage.Load(save, $"Save{i}", (s, e) =>
            {
                Slots[slot].Initialize(slot, save, levelCount);
            });
        }
    }
}
