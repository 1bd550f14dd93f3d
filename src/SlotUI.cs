/*
 * Drives one save-slot entry on a menu. Initialize fills the entry from a save. FixedUpdate
 * animates the portrait, fades the used, empty and deleting groups, and times how long Pause is
 * held on this slot. Holding Pause for DeleteTime clears the slot's store, and SetSaveSlot
 * switches the game to this slot.
 */
using Sirenix.OdinInspector;
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SlotUI : MonoBehaviour
{
    public TextMeshProUGUI SlotText;
    public TextMeshProUGUI CurrencyText;
    public TextMeshProUGUI ClearedText;
    public Button Button;
    public Image Bar;
    public Image Protagonist;
    public Image Weapon;
    public float FrameRate = 20;
    public Sprite[] FramesIdle;
    public Sprite[] FramesActive;
    public float DeleteTime = 5;
    public EquippableManager EquippableManager;
    public CanvasGroup UsedGroup;
    public CanvasGroup EmptyGroup;
    public CanvasGroup DeletingGroup;
    public Image Deleting;
    public Levels Levels;

    private int slotId;
    private Save save;
    private bool isEmpty;
    private float deleteTimer;

    private void FixedUpdate()
    {
        var frames = FramesIdle;
        var selected = Game.Instance.EventSystem.currentSelectedGameObject == Button.gameObject;

        if (selected)
        {
            frames = FramesActive;
        }

        // For example, FrameRate 20 with 8 frames at time 1.0 gives frame 20 % 8 = 4. The active
        // frames play while this slot's button is selected.
        Protagonist.sprite = frames[Mathf.RoundToInt(Time.time * FrameRate) % frames.Length];
        // Lerping by fixedDeltaTime * 5 closes a fixed share of the remaining gap each step, for
        // example 10% at a step of 0.02.
        UsedGroup.alpha = Mathf.Lerp(UsedGroup.alpha, isEmpty ? 0 : 1, Game.Instance.InterfaceClock.fixedDeltaTime * 5);
        EmptyGroup.alpha = Mathf.Lerp(EmptyGroup.alpha, !isEmpty ? 0 : 1, Game.Instance.InterfaceClock.fixedDeltaTime * 5);
        // The delete hold counts only on the selected, non-empty slot while Pause is held.
        var deleting = selected && !isEmpty && Game.Instance.Controls.MenuActions.Pause.IsPressed;
        DeletingGroup.alpha = Mathf.Lerp(DeletingGroup.alpha, deleting ? 1 : 0, Game.Instance.InterfaceClock.fixedDeltaTime * 5);

        if (deleting)
        {
            deleteTimer += Game.Instance.InterfaceClock.fixedDeltaTime;
            Deleting.fillAmount = deleteTimer / DeleteTime;

            if (deleteTimer >= DeleteTime)
            {
                Delete();
            }
        }
        else
        {
            // Releasing Pause or moving the selection resets the hold, so the hold must be
            // continuous.
            deleteTimer = 0;
        }
    }

    private void Delete()
    {
        // The shared slot index is switched to this slot before the store is loaded and cleared.
        Game.SaveSlot = slotId;
        StoreManager.Load("Save", (s1, e3) =>
        {
            s1.Clear((s2, e4) =>
            {
                // Once the clear completes, the entry shows as empty and every non-null meta
                // unlockable is locked again.
                isEmpty = true;

                Debug.Log("Clear Done");

                MetaUnlockableManager.Instance.MetaUnlockables.ForEach(d =>
                {
                    if (d == null)
                    {
                        return;
                    }

                    d.Unlocked = false;
                });
            });
        });
    }

    public void Initialize(int slotId, Save save, int levelCount)
    {
        this.slotId = slotId;
        this.save = save;
        // The label is one-based: slot id 0 shows "Slot 1".
        SlotText.text = $"Slot {slotId + 1}";
        // Only cleared levels of the level, boss, tutorial or gateway type are counted.
        var clearedCount = save.LevelSaveData.Keys.Count(k =>
        {
            if (!save.LevelSaveData[k].Cleared)
            {
                return false;
            }

            var d = Levels.Find(k);

            return d.Type == LevelObjectType.Level || d.Type == LevelObjectType.Boss || d.Type == LevelObjectType.Tutorial || d.Type == LevelObjectType.Gateway;
        });

        // A save with no counted cleared level is shown as empty, and the progress fields are left
        // untouched.
        if (clearedCount == 0)
        {
            isEmpty = true;
        }
        else
        {
            isEmpty = false;

            ClearedText.text = $"{clearedCount}/{levelCount}";
            CurrencyText.text = save.Gems.ToString();
            // The bar reaches 155 units at full progress. For example, 5 of 20 cleared gives
            // 38.75.
            Bar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, clearedCount / (float)levelCount * 155);

            // A save with its weapon unequipped (an empty id) shows no weapon.
            Weapon.sprite = (EquippableManager.Equippables.Find(d => d.Id == save.EquippedWeapon) as Weapon)?.WeaponSprite;
        }
    }

    public void SetSaveSlot()
    {
        // The menu scene loads only after the slot switch reports back.
        Game.Instance.SetSaveSlot(slotId, (s, e) =>
        {
            Game.Instance.FadeThenLoadScene("Menu", "");
        });
    }
}
