using UnityEngine;

/// <summary>
/// Something unlocked for good once the save's AccumulatedGems reach Threshold: a character, a
/// colour scheme or an item. MetaUnlockableManager keeps Unlocked in step with the save's Unlocks.
/// </summary>
public class MetaUnlockable : MonoBehaviour
{
    public string Key;

    public int Threshold;

    public string DisplayName;
    public MetaUnlockableType DisplayType;
    public Sprite Icon;

    public bool Unlocked;
}
