/*
 * Builds the equipment screen from the save: a weapon row, an ultimate row and one artifact row
 * per bought slot. Each row lists an empty "none" entry first, then only the bought equippables.
 * The rows are chained top to bottom, their navigation is linked, and focus starts on the weapon
 * row's choice. Each frame, Update follows UI focus, moves the IsEquipped flag to the newly
 * focused item, relinks every row and scrolls the list toward the focused object. Ok writes the
 * chosen names into the save and loads the current level once the save call returns; Back loads
 * the map without writing anything.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;
using InControl;

public class EquipSlotList: StoreConsumer<Save> {
  public float Smooth = 15f;
  public Text TitlePrefab;
  public EquipSlot SlotPrefab;
  public EquipItem ItemPrefab;
  public Save Save;

  EventSystem eventSystem;
  Transform center;
  GameObject currentSelected;
  /// <summary>
  /// Kept in creation order, so row i matches Save.EquippedUpgrades[i] both when reading and when
  /// writing.
  /// </summary>
  List<EquipSlot> upgradeSlots = new List<EquipSlot>();
  EquipSlot weaponSlot;
  EquipSlot ultimateSlot;
  bool saving = false;

  public override void Start() {
    eventSystem = GameObject.FindObjectOfType<EventSystem>();
    center = transform;
    Game.Instance.GameCamera.GetComponent<CameraFollow>().SetTargetPosition(Vector3.zero);
    base.Start();
  }

  Text CreateTitle(string title) {
    var result = Instantiate(TitlePrefab, Vector3.zero, Quaternion.identity, transform);
    result.text = title;
    return result;
  }

  /// <summary>
  /// The none entry is an item with no Equippable. It is added before all others, so it is Items[0]
  /// and becomes the choice whenever no bought item's name equals selected. Without none and with
  /// nothing bought, Items[0] would throw.
  /// </summary>
  EquipSlot CreateSlot(EquippableType type, string selected, bool none = false) {
    var result = Instantiate(SlotPrefab, Vector3.zero, Quaternion.identity, transform);
    if (none) {
      result.Items.Add(Instantiate(ItemPrefab, Vector3.zero, Quaternion.identity, result.ItemTransform));
    }
    // Equippables whose GameObject has no ShopItem, or whose shop id is not in Save.Bought, get no
    // item.
    foreach (var equippable in EquippableManager.GetAvailable(type, false)) {
      var shopItem = equippable.GetComponent<ShopItem>();
      if (shopItem == null) {
        continue;
      }
      if (!this.Save.Bought.Contains(shopItem.Id)) {
        continue;
      }
      var item = Instantiate(ItemPrefab, Vector3.zero, Quaternion.identity, result.ItemTransform);
      item.Equippable = equippable;
      item.Name = equippable.gameObject.name;
      item.Image.sprite = equippable.Icon;
      result.Items.Add(item);
      if (item.Name == selected) {
        result.Selected = item;
      }
    }
    if (result.Selected == null) {
      result.Selected = result.Items[0];
    }
    return result;
  }

  public override void InitializeStore(Save save) {
    this.Save = save;
    List<EquipSlot> allSlots = new List<EquipSlot>();

    CreateTitle("Weapon");
    weaponSlot = CreateSlot(EquippableType.Weapon, this.Save.EquippedWeapon, none: true);

    CreateTitle("Ultimate");
    ultimateSlot = CreateSlot(EquippableType.Ultimate, this.Save.EquippedUltimate, none: true);

    allSlots.Add(weaponSlot);
    allSlots.Add(ultimateSlot);
    CreateTitle("Artifacts");

    // Each bought id beginning with "Slot " grants one artifact row, so three such ids give three
    // rows.
    var slots = save.Bought.Sum(d => d.StartsWith("Slot ") ? 1 : 0);
    for (var i = 0; i < slots; i++) {
      // Rows beyond the saved list start with an empty name, which matches no item and so falls
      // back to none.
      var selected = i < this.Save.EquippedUpgrades.Count ? this.Save.EquippedUpgrades[i] : "";
      var slot = CreateSlot(EquippableType.Upgrade, selected, none: true);
      upgradeSlots.Add(slot);
      allSlots.Add(slot);
    }

    // Sets each row's Above and Below. This must finish before SetupNavigation, which reads both.
    EquipSlot prev = null;
    foreach (var slot in allSlots) {
      if (prev != null) {
        prev.Below = slot;
      }
      slot.Above = prev;
      prev = slot;
    }

    foreach (var slot in allSlots) {
      slot.SetupNavigation();
    }

    eventSystem.SetSelectedGameObject(weaponSlot.Selected.gameObject);
  }

  void SaveEquipment() {
    // Blocks further input in Update while the save runs and the scene fades.
    saving = true;

    this.Save.EquippedWeapon = weaponSlot.Selected.Name;
    this.Save.EquippedUltimate = ultimateSlot.Selected.Name;
    // A row with no choice is written as an empty string, so list positions stay aligned with row
    // order.
    this.Save.EquippedUpgrades = upgradeSlots.ConvertAll<string>((EquipSlot d) => {
      return d.Selected != null ? d.Selected.Name : "";
    });
    // The scene load runs in the callback without checking status, so the screen is left even when
    // the save reports a failure.
    this.Save.Save(delegate(Store store, int status) {
      Game.Instance.FadeThenLoadScene(this.Save.CurrentLevel);
      return;
    });
  }

  /// <summary>
  /// Runs when focus reaches an object other than the last one handled. That object must be an item
  /// inside an EquipSlot.
  /// </summary>
  void UpdateSelected(GameObject selected) {
    var previous = currentSelected;
    currentSelected = selected;
    var equipSlot = currentSelected.GetComponentInParent<EquipSlot>();
    var listItem = currentSelected.GetComponent<EquipItem>();
    // Unequips what was chosen before and equips the new item, so only one item per row is ever
    // marked as equipped. Focus moving along the row may already have made the new item the row's
    // Selected (EquipSlot.Update), so the item focused before stands for the old choice then.
    var chosen = previous != null && previous.GetComponentInParent<EquipSlot>() == equipSlot ? previous.GetComponent<EquipItem>() : equipSlot.Selected;
    // The none entry has no Equippable, so choosing or leaving it changes no flag.
    if (chosen.Equippable != null) {
      chosen.Equippable.IsEquipped = false;
    }
    equipSlot.Selected = listItem;
    if (listItem.Equippable != null) {
      listItem.Equippable.IsEquipped = true;
    }

    // Rows point up and down at their neighbours' chosen items, so every row needs relinking after
    // any change.
    weaponSlot.SetupNavigation();
    ultimateSlot.SetupNavigation();
    foreach (var upgradeSlot in upgradeSlots) {
      upgradeSlot.SetupNavigation();
    }
  }

  void Update() {
    // Nothing reacts while timeScale is 0.
    if (Time.timeScale == 0) {
      return;
    }
    if (saving) {
      return;
    }
    if (Game.Instance.Controls.MenuActions.Back.WasPressed) {
      Game.Instance.FadeThenLoadScene("Map");
    }
    if (Game.Instance.Controls.MenuActions.Ok.WasPressed) {
      SaveEquipment();
    }
    if (eventSystem.currentSelectedGameObject != null) {
      center = eventSystem.currentSelectedGameObject.transform;
    }
    // Lost focus is restored to the last handled item before the change check below. Because of
    // this, UpdateSelected never receives null.
    if (eventSystem.currentSelectedGameObject == null) {
      eventSystem.SetSelectedGameObject(currentSelected);
    }
    if (eventSystem.currentSelectedGameObject != currentSelected) {
      UpdateSelected(eventSystem.currentSelectedGameObject);
    }
    // Moves the list by an eased share of the focused object's world y. Since that object is a
    // child, this converges with the focused entry at world y = 0.
    transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, transform.position.y - center.position.y, Time.deltaTime * Smooth), transform.position.z);
  }
}
