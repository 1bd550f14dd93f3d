/*
 * Asset that pairs each interface sound clip with its own playback volume, created from the Create
 * menu and referenced by Game.Sounds.
 */
using UnityEngine;
using CleverCrow.Fluid.UniqueIds;

[CreateAssetMenu(fileName = "UISounds", menuName = "demons-unity/UISounds", order = 0)]
public class UISounds : ScriptableObject
{
    public AudioClip SelectionChanged;
    public AudioClip Confirm;
    public AudioClip Back;
    public AudioClip Equip;
    public AudioClip Unequip;
    public AudioClip Purchase;
    public AudioClip Denied;

    /// <summary>
    /// Each volume is limited to 0–1 in the inspector and starts at 0.5.
    /// </summary>
    [Range(0, 1)]
    public float SelectionChangedVolume = 0.5f;
    [Range(0, 1)]
    public float ConfirmVolume = 0.5f;
    [Range(0, 1)]
    public float BackVolume = 0.5f;
    [Range(0, 1)]
    public float EquipVolume = 0.5f;
    [Range(0, 1)]
    public float UnequipVolume = 0.5f;
    [Range(0, 1)]
    public float PurchaseVolume = 0.5f;
    [Range(0, 1)]
    public float DeniedVolume = 0.5f;
}
