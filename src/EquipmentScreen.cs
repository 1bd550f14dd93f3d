/*
 * Equipment loadout screen. InitializeStore builds rows of bought weapons, ultimates and upgrades,
 * reads the equipped ones from the save and creates the load bar. Each button calls EquipWeapon,
 * EquipUltimate or EquipUpgrade; these check the load limit through CanEquip, write the choice
 * into the save and call UpdateIcons to refresh borders and the load display. Update shows a
 * tooltip for the focused item, and SaveAndProceed writes the save and then loads the current
 * level.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EquipmentScreen : StoreConsumer<Save>
{
    [Header("Components")]
    public ScrollingDiagonalContainerUI Container = null;
    public ScrollingDiagonalContainerUI LoadBar = null;
    public Text LoadText = null;
    public TextMeshProUGUI TooltipTitle = null;
    public TextMeshProUGUI TooltipDescription = null;
    public Text TooltipCost = null;
    public Animator TooltipAnimator = null;
    public Button PlayButton = null;

    [Header("Prefabs")]
    public EquipItem ItemButton = null;
    public TextMeshProUGUI Title = null;
    public RectTransform Row = null;
    public Image LoadNotch = null;

    [Header("Images")]
    public Sprite LoadNotchEmpty = null;
    public Sprite LoadNotchFull = null;
    public Sprite OverburdenedSprite = null;

    [Header("Parameters")]
    public int RowWidth = 8;
    public int MaxLoad = 30;
    public float IconSize = 34;

    // Privates
    private EventSystem eventSystem = null;
    /// <summary>
    /// Maps each real equippable to its button. Unequip buttons are not added, so every value here
    /// has an Equippable.
    /// </summary>
    private Dictionary<Equippable, EquipItem> items = null;
    private Equippable weapon = null;
    private Equippable ultimate = null;
    private List<Equippable> upgrades = new List<Equippable>();
    private Save save = null;
    /// <summary>
    /// Sum of EquipCost over the equipped weapon, ultimate and upgrades, compared against
    /// save.EquipmentLoad.
    /// </summary>
    private int load = 0;
    /// <summary>
    /// The last focused object; the tooltip is updated only when focus changes.
    /// </summary>
    GameObject selectedChild = null;

    public override void Start()
    {
        eventSystem = FindObjectOfType<EventSystem>();
        eventSystem.SetSelectedGameObject(PlayButton.gameObject);
        base.Start();
    }

    void Update()
    {
        if (Game.Instance.Controls.MenuActions.Back.WasPressed)
        {
            SoundManager.PlayAtPosition(Game.Instance.GameCamera.transform.position, Game.Instance.Sounds.Back, Game.Instance.Sounds.BackVolume);

            // Back pressed on the Play button leaves to the Map scene. Pressed anywhere else, it
            // first moves focus to Play.
            if (Game.Instance.EventSystem.currentSelectedGameObject == PlayButton.gameObject)
            {
                Game.Instance.FadeThenLoadScene("Map");
            }
            else
            {
                Game.Instance.EventSystem.SetSelectedGameObject(PlayButton.gameObject);
            }
        }

        if (eventSystem == null || eventSystem.currentSelectedGameObject == null) return;

        if (selectedChild != eventSystem.currentSelectedGameObject)
        {
            selectedChild = eventSystem.currentSelectedGameObject;
            EquipItem item = selectedChild.GetComponent<EquipItem>();
            // Unequip buttons carry no Equippable, so focusing one hides the tooltip.
            if (item != null && item.Equippable != null)
            {
                TooltipTitle.text = Game.Instance.LocalizationManager.GetString(item.Equippable.Id);
                // The description key is the item Id plus "_description".
                TooltipDescription.text = Game.Instance.LocalizationManager.GetString(item.Equippable.Id + "_description");
                TooltipCost.text = item.Equippable.EquipCost.ToString();
                TooltipAnimator.SetBool("Visible", true);
            }
            else
            {
                TooltipAnimator.SetBool("Visible", false);
            }
        }
    }

    private void CreateTitle(string name)
    {
        TextMeshProUGUI text = Instantiate(Title, Vector3.zero, Quaternion.identity, Container.transform);
        text.text = name;
    }

    private RectTransform CreateRow()
    {
        return Instantiate(Row, Vector3.zero, Quaternion.identity, Container.transform);
    }

    private void CreateCategory(string title, EquippableType equippableType, bool unequip, System.Action<EquipItem> equipFunction)
    {
        LocalizationManager lm = Game.Instance.LocalizationManager;
        // Only equippables whose Id is in save.Bought are listed.
        List<Equippable> options = EquippableManager.GetAvailable(equippableType).Where(e => save.Bought.Contains(e.Id)).ToList();

        CreateTitle(title);
        RectTransform row = CreateRow();
        // The unequip button comes first in the row and has a null Equippable, which the equip
        // functions treat as clearing the slot.
        if (unequip)
        {
            EquipItem itemButton = Instantiate(ItemButton, Vector3.zero, Quaternion.identity, row.transform);
            // After instantiation, childCount - 1 is this button's index. With IconSize 34, the
            // third button sits at 2 × 36 = 72.
            itemButton.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,
               (row.transform.childCount - 1) * (IconSize + 2), ItemButton.GetComponent<RectTransform>().sizeDelta.x);
            // The key is built from the lowercase type, for example "equippable_type_weapon".
            itemButton.gameObject.name = "Unequip " + lm.GetString("equippable_type_" + equippableType.ToString().ToLower());
            itemButton.Text.enabled = false;
            itemButton.Button.onClick.AddListener(delegate
            {
                equipFunction(itemButton);
            });
        }

        for (int i = 0; i < options.Count; i++)
        {
            // The check runs before adding, so a new row starts only once a row already holds
            // RowWidth + 1 buttons. With RowWidth 8, each row holds 9.
            if (row.transform.childCount > RowWidth)
            {
                row = CreateRow();
            }

            Equippable equippable = options[i];

            EquipItem itemButton = Instantiate(ItemButton, Vector3.zero, Quaternion.identity, row.transform);
            itemButton.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,
                (row.transform.childCount - 1) * (IconSize + 2), ItemButton.GetComponent<RectTransform>().sizeDelta.x);
            itemButton.gameObject.name = equippable.name;
            itemButton.Image.sprite = equippable.Icon;
            itemButton.Equippable = equippable;
            itemButton.Text.text = equippable.EquipCost <= 1 ? "" : equippable.EquipCost.ToString();
            // Indexer assignment, so a repeated equippable replaces its earlier entry instead of
            // throwing.
            items[equippable] = itemButton;

            // itemButton is declared inside the loop, so each listener captures its own button.
            itemButton.Button.onClick.AddListener(delegate
            {
                equipFunction(itemButton);
            });
        }
    }

    public override void InitializeStore(Save save)
    {
        this.save = save;
        items = new Dictionary<Equippable, EquipItem>();

        CreateCategory(Game.Instance.LocalizationManager.GetString("equippable_type_weapon"), EquippableType.Weapon, true, (item) => { EquipWeapon(item); });
        CreateCategory(Game.Instance.LocalizationManager.GetString("equippable_type_ultimate"), EquippableType.Ultimate, true, (item) => { EquipUltimate(item); });
        CreateCategory(Game.Instance.LocalizationManager.GetString("equippable_type_upgrade"), EquippableType.Upgrade, false, (item) => { EquipUpgrade(item); });
        weapon = EquippableManager.GetByName(save.EquippedWeapon);
        ultimate = EquippableManager.GetByName(save.EquippedUltimate);
        if (weapon != null) load += weapon.EquipCost;
        if (ultimate != null) load += ultimate.EquipCost;
        // Names that are not found are skipped. Upgrades are not added to load here, but
        // UpdateLoadCost recomputes it in full.
        foreach (string s in save.EquippedUpgrades)
        {
            Equippable eq = EquippableManager.GetByName(s);
            if (eq != null) upgrades.Add(eq);
        }

        // One notch per load point up to MaxLoad. UpdateLoadCost reads children 0 to MaxLoad - 1
        // of LoadBar as these notches.
        for (int i = 0; i < MaxLoad; i++)
        {
            Instantiate(LoadNotch, Vector3.zero, Quaternion.identity, LoadBar.transform);
        }

        Navigation nav = PlayButton.navigation;
        // Pressing right from Play moves to the first selectable in the item grid.
        nav.selectOnRight = Container.GetComponentInChildren<Selectable>();
        PlayButton.navigation = nav;

        // The delay lets each new button's Start, which hides its border, run before UpdateIcons
        // sets the borders. Called right now, the borders would be cleared again.
        Invoke("UpdateIcons", 0.1f);

        Game.Instance.FadeIn();
    }

    /// <summary>
    /// Recomputes load from scratch each time, so it cannot drift from the equipped set.
    /// </summary>
    private void UpdateLoadCost()
    {
        load = 0;
        if (weapon != null) load += weapon.EquipCost;
        if (ultimate != null) load += ultimate.EquipCost;
        foreach (Equippable eq in upgrades) load += eq.EquipCost;
        LoadText.text = load.ToString() + "/" + save.EquipmentLoad.ToString();

        // Notch i sits at child MaxLoad - i, so i = 1 is the last child. Notches up to
        // save.EquipmentLoad get the full sprite, and the first load notches get the lighter
        // colour. For example, capacity 10 and load 4 give ten full notches, four of them lighter.
        // Capacity above MaxLoad is not drawn.
        for (int i = 1; i <= MaxLoad; i++)
        {
            var image = LoadBar.transform.GetChild(MaxLoad - i).GetComponent<Image>();
            image.sprite = i > save.EquipmentLoad ? LoadNotchEmpty : LoadNotchFull;
            image.color = (i - 1 < load ? new Color(0.69f, 0.69f, 0.69f) : new Color(0.45f, 0.45f, 0.45f));
        }
    }

    private void UpdateIcons()
    {
        foreach (EquipItem item in items.Values)
        {
            switch (item.Equippable.EquippableType)
            {
                case EquippableType.Weapon: item.Border.enabled = item.Equippable == weapon; break;
                case EquippableType.Ultimate: item.Border.enabled = item.Equippable == ultimate; break;
                case EquippableType.Upgrade: item.Border.enabled = upgrades.Contains(item.Equippable); break;
            }
        }

        UpdateLoadCost();
    }

    private bool CanEquip(Equippable equippable, Equippable replace = null)
    {
        // Replacing frees the old item's cost first. With load 12 and capacity 15, swapping a
        // cost-4 weapon for a cost-6 one gives 12 - 4 + 6 = 14, which fits.
        bool fits = this.load - (replace == null ? 0 : replace.EquipCost) + equippable.EquipCost <= save.EquipmentLoad;
        if (!fits)
        {
            Game.Instance.Notify(Game.Instance.LocalizationManager.GetString("equip_overburdened"), OverburdenedSprite);
        }
        return fits;
    }

    private void EquipWeapon(EquipItem equipItem)
    {
        Debug.Log("Weapon: " + equipItem);

        // If the item does not fit, the slot and the save stay unchanged; only the overburdened
        // notice and UpdateIcons run.
        if (equipItem.Equippable != null && CanEquip(equipItem.Equippable, weapon))
        {
            save.EquippedWeapon = equipItem.Equippable.Id;
            weapon = equipItem.Equippable;

            SoundManager.PlayAtPosition(Game.Instance.GameCamera.transform.position, Game.Instance.Sounds.Equip, Game.Instance.Sounds.EquipVolume);
        }
        else if (equipItem.Equippable == null)
        {
            // The unequip button clears the slot both in the save and here.
            save.EquippedWeapon = "";
            weapon = null;

            SoundManager.PlayAtPosition(Game.Instance.GameCamera.transform.position, Game.Instance.Sounds.Unequip, Game.Instance.Sounds.UnequipVolume);
        }

        UpdateIcons();
    }

    private void EquipUltimate(EquipItem equipItem)
    {
        Debug.Log("Ultimate: " + equipItem);

        if (equipItem.Equippable != null && CanEquip(equipItem.Equippable, ultimate))
        {
            save.EquippedUltimate = equipItem.Equippable.Id;
            ultimate = equipItem.Equippable;

            SoundManager.PlayAtPosition(Game.Instance.GameCamera.transform.position, Game.Instance.Sounds.Equip, Game.Instance.Sounds.EquipVolume);
        }
        else if (equipItem.Equippable == null)
        {
            save.EquippedUltimate = "";
            ultimate = null;

            SoundManager.PlayAtPosition(Game.Instance.GameCamera.transform.position, Game.Instance.Sounds.Unequip, Game.Instance.Sounds.UnequipVolume);
        }

        UpdateIcons();
    }

    private void EquipUpgrade(EquipItem equipItem)
    {
        Debug.Log("Upgrade: " + equipItem);

        // Acts as a toggle: an equipped upgrade is removed, and an unequipped one is added if it
        // fits. An upgrade that doesn't fit also reaches the else branch, where Remove finds
        // nothing and the unequip sound plays.
        bool equip = !upgrades.Contains(equipItem.Equippable) && CanEquip(equipItem.Equippable);
        if (equip)
        {
            upgrades.Add(equipItem.Equippable);
            SoundManager.PlayAtPosition(Game.Instance.GameCamera.transform.position, Game.Instance.Sounds.Equip, Game.Instance.Sounds.EquipVolume);
        }
        else
        {
            upgrades.Remove(equipItem.Equippable);
            SoundManager.PlayAtPosition(Game.Instance.GameCamera.transform.position, Game.Instance.Sounds.Unequip, Game.Instance.Sounds.UnequipVolume);
        }

        // save.EquippedUpgrades mirrors each change made to upgrades.
        if (equip) save.EquippedUpgrades.Add(equipItem.Equippable.Id);
        else save.EquippedUpgrades.Remove(equipItem.Equippable.Id);


        UpdateIcons();
    }

    public void SaveAndProceed()
    {
        // Blocks leaving while the load exceeds capacity; the player must unequip something first.
        if (load > save.EquipmentLoad)
        {
            Game.Instance.Notify("Load too high, unequip something first", OverburdenedSprite);
            return;
        }

        // The level loads only in the save callback, after the write has completed.
        save.Save(delegate (Store s, int e)
        {
            SoundManager.PlayAtPosition(Game.Instance.GameCamera.transform.position, Game.Instance.Sounds.Confirm, Game.Instance.Sounds.ConfirmVolume);
            Game.Instance.FadeThenLoadScene(save.CurrentLevel, "campaign");
        });
    }
}
