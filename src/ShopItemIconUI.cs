/*
 * Shows one purchasable entry in the shop list and restyles it every fixed step from the shop's
 * currency and the save's bought list. Initialize must run before the first FixedUpdate, because
 * that step reads the item, the shop screen and the parsed prerequisites that Initialize sets.
 * CanPurchase is worked out here and read by the shop screen when the player confirms.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemIconUI : Selectable
{
    public Animator Animator;
    public Image Icon, LockIcon;
    public TextMeshProUGUI TitleText, DescriptionText;
    public Text CostText;
    public Text EquipCostText;
    public Image OwnedIcon;
    public Color SelectedColor, UnSelectedColor;
    public bool CanPurchase;

    public ShopItem Item
    {
        get { return shopItem; }
    }
    public Equippable Equippable
    {
        get { return equippable; }
    }

    private Equippable equippable;
    private ShopItem shopItem;
    private ShopScreenUI shopScreenUI;
    private string[] requires;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Game.Instance.LocalizationManager.LanguageChanged -= OnLanguageChanged;
    }

    public void Initialize(Equippable equippable, ShopScreenUI shop)
    {
        this.equippable = equippable;
        this.shopItem = equippable.GetComponent<ShopItem>();
        this.shopScreenUI = shop;
        Game.Instance.LocalizationManager.RegisterChangeFunction(OnLanguageChanged);
        // An equippable without a ShopItem gets its row destroyed, so it is not shown.
        if (shopItem == null)
        {
            Debug.Log("No ShopItem on " + equippable);
            Destroy(gameObject);
            return;
        }
        CostText.text = shopItem.Cost.ToString();
        EquipCostText.text = equippable.EquipCost.ToString();
        Icon.sprite = equippable.Icon;
        if (shopItem.Requires != null && shopItem.Requires != "")
        {
            // Prerequisites are a comma-separated list of ids, e.g. "a, b" becomes ["a", "b"]; a
            // null or empty string leaves requires null, which counts as unlocked.
            requires = shopItem.Requires.Split(',').Select(d => d.Trim()).ToArray();
        }
    }

    private void OnLanguageChanged()
    {
        TitleText.text = Game.Instance.LocalizationManager.GetString(equippable.Id);
    }

    void FixedUpdate()
    {
        var selected = Game.Instance.EventSystem.currentSelectedGameObject == gameObject;
        var hasEnough = shopScreenUI.Currency >= shopItem.Cost;

        Animator.SetBool("Selected", selected);
        // Multiplying white by 0.75 darkens the icon and also drops its alpha to 0.75 when it is
        // unselected, not owned and unaffordable.
        Icon.color = selected || shopItem.Owned || hasEnough ? Color.white : Color.white * 0.75f;
        TitleText.color = selected ? Color.white : UnSelectedColor;
        CostText.text = shopItem.Owned ? "" : shopItem.Cost.ToString();
        OwnedIcon.enabled = shopItem.Owned;
        OwnedIcon.color = selected ? SelectedColor : UnSelectedColor;
        if (selected)
           CostText.color = !shopItem.Owned && hasEnough ? SelectedColor : Color.black;
        else
            CostText.color = shopItem.Owned ? UnSelectedColor : hasEnough ? SelectedColor : UnSelectedColor;

        // The entry is unlocked only when every prerequisite id is in the save's bought list;
        // otherwise the description lists just the missing ones.
        if (requires == null || requires.Length == 0 || requires.All(d => shopScreenUI.Save.Bought.Contains(d.Trim())))
        {
            CanPurchase = true;
            DescriptionText.text = Game.Instance.LocalizationManager.GetString(equippable.Id + "_description");
            LockIcon.enabled = false;
        }
        else
        {
            CanPurchase = false;
            LockIcon.enabled = true;
            DescriptionText.text = "- requires: " + (string.Join(", ", requires.Where(d => !shopScreenUI.Save.Bought.Contains(d.Trim())).ToArray()));
        }
        foreach (var layout in GetComponentsInChildren<LayoutGroup>())
        {
            layout.enabled = false;
            layout.enabled = true;
        }
    }
}
