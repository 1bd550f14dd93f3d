using UnityEngine;

/// <summary>
/// Something unlocked for good once the save's AccumulatedGems reach Threshold: a character, a
/// colour scheme or an item. MetaUnlockableManager keeps Unlocked in step with the save's Unlocks.
/// </summary>
public class MetaUnlockable : MonoBehaviour
{
    /// <summary>
    /// Id kept in the save's Unlocks.
    /// </summary>
    public string Key;

    /// <summary>
    /// AccumulatedGems needed to unlock it.
    /// </summary>
    public int Threshold;

    public string DisplayName;
    public MetaUnlockableType DisplayType;
    public Sprite Icon;

    /// <summary>
    /// Runtime state, set from the save.
    /// </summary>
    public bool Unlocked;
}
