/*
 * Runs a shop screen: it builds the item list for the current shop from the save, buys items on
 * the confirm action and animates the currency counter. InitializeStore receives the save and must
 * run before Update can buy anything, since purchases write into that save. It marks the level
 * cleared, shows the matching shopkeeper, adds a header with cost-sorted rows for each equippable
 * type and selects the first selectable. Each ShopItemIconUI row reads Currency and Save from this
 * screen.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class ShopScreenUI : StoreConsumer<Save>
{
    public int ShopId;
    public TextMeshProUGUI TitlePrefab;
    public ShopItemIconUI RowPrefab;
    public Transform ItemList;
    public Text CurrencyText;
    public AudioClip Music;
    public Dictionary<string, SpriteRenderer> ShopKeepers = new Dictionary<string, SpriteRenderer>();
    public float ShopKeeperParallaxMultiplier = -0.125f;
    public float ShopKeeperParallaxOffset = -4f;
    public int[] LoadSlotCosts;
    public ShopItem LoadSlotItem;
    public LocalizedTextUI LocalizedChapterText;

    public int Currency
    {
        get { return currency; }
    }
    public Save Save
    {
        get { return save; }
    }

    private Save save;
    private int currency;
    private Dictionary<EquippableType, TextMeshProUGUI> titles = new Dictionary<EquippableType, TextMeshProUGUI>();
    private float displayCurrency;
    private Color currencyBaseColor;


    public void GoBack()
    {
        Game.Instance.FadeThenLoadScene("Map", "");
    }

    void Update()
    {
        if (Game.Instance.EventSystem.currentSelectedGameObject != null)
        {
            foreach (var shopKeeper in ShopKeepers.Values)
            {
                // Shopkeepers shift vertically against the selected row's parent, e.g. a parent y
                // of -80 gives -80 * -0.125 - (-4) = 14.
                shopKeeper.transform.localPosition = new Vector3(shopKeeper.transform.localPosition.x,
                    Game.Instance.EventSystem.currentSelectedGameObject.transform.parent.localPosition.y * ShopKeeperParallaxMultiplier - ShopKeeperParallaxOffset, 0);
            }
        }

        if (Game.Instance.Controls.MenuActions.Back.WasPressed)
        {
            GoBack();
        }
        if (Game.Instance.Controls.MenuActions.Ok.WasPressed && Game.Instance.EventSystem.currentSelectedGameObject != null
            && Game.Instance.EventSystem.currentSelectedGameObject.transform.IsChildOf(ItemList))
        {
            var item = Game.Instance.EventSystem.currentSelectedGameObject.GetComponent<ShopItemIconUI>();
            var shopItem = item.Item;
            // A purchase needs a row with a ShopItem that is not owned, whose prerequisites are
            // met and that the player can afford; anything else plays the denied sound.
            if (shopItem != null && !shopItem.Owned && item.CanPurchase && currency >= shopItem.Cost)
            {
                var equippable = shopItem.GetComponent<Equippable>();
                Debug.Log("Purchasing " + equippable.Id + " (" + shopItem.Cost + ")");
                currency -= shopItem.Cost;
                save.Gems = currency;
                shopItem.Purchase(save);
                save.Bought.Add(equippable.Id);
                SoundManager.PlayAtPosition(Game.Instance.GameCamera.transform.position, Game.Instance.Sounds.Purchase, Game.Instance.Sounds.PurchaseVolume);
                if (equippable != null && equippable.EquippableType == EquippableType.Ability)
                {
                    // Ability items are equipped at once as well as being recorded as bought.
                    save.EquippedUpgrades.Add(equippable.Id);
                }
                // Titles and the load-slot row are refreshed in the save callback, after the save
                // has been written.
                save.Save((s, i) =>
                {
                    UpdateTitles();
                    UpdateLoadSlotCost();
                    Debug.Log("Saved");
                });
                AnalyticsEvent.Custom("Purchased Item", new Dictionary<string, object> { { equippable.Id, null } });
            }
            else
            {
                SoundManager.PlayAtPosition(Game.Instance.GameCamera.transform.position, Game.Instance.Sounds.Denied, Game.Instance.Sounds.DeniedVolume);
            }
        }
        // The shown number rolls toward the real balance; displayCurrency starts at 0, so the
        // counter counts up when the screen opens.
        displayCurrency = Mathf.Lerp(displayCurrency, currency, Time.deltaTime * 10);
        CurrencyText.color = Color.Lerp(CurrencyText.color, currencyBaseColor, Time.deltaTime * 10f);
        var printedCurrency = Mathf.RoundToInt(displayCurrency).ToString();
        // Each time the rounded figure changes, the text flashes white, and the line above fades
        // it back to the color captured in InitializeStore.
        if (CurrencyText.text != printedCurrency)
        {
            CurrencyText.color = Color.white;
            CurrencyText.text = printedCurrency;
        }
    }

    private void UpdateTitles()
    {
        foreach (var type in titles.Keys)
        {
            titles[type].text = "    " + Game.Instance.LocalizationManager.GetString("equippable_type_" + type.ToString().ToLower());
        }
    }

    private void UpdateLoadSlotCost()
    {
        // The load-slot row is found by matching each row's equippable with the one on
        // LoadSlotItem.
        var currentItem = ItemList.GetComponentsInChildren<ShopItemIconUI>().ToList().Find(d => d.Equippable == LoadSlotItem.GetComponent<Equippable>());
        currentItem.TitleText.text = Game.Instance.LocalizationManager.GetString("equippable_increase_load") + " (" + save.EquipmentLoad + "/" + LoadSlotCosts.Length + ")";
        // Load slots are bought in order: with costs [100, 200, 300] and a load of 1, the title
        // reads (1/3) and the next cost is 200; at a load of 3 the item is marked owned and can no
        // longer be bought.
        if (save.EquipmentLoad >= LoadSlotCosts.Length)
        {
            LoadSlotItem.Owned = true;
        }
        else
        {
            LoadSlotItem.Cost = LoadSlotCosts[save.EquipmentLoad];
            LoadSlotItem.Owned = false;
        }
    }

    public override void InitializeStore(Save save)
    {
        this.save = save;
        currency = save.Gems;
        currencyBaseColor = CurrencyText.color;
        Game.Instance.CameraFollow.SetTargetPosition(Vector3.zero);
        save.GetOrCreateSaveData(save.CurrentLevel).Cleared = true;
        var shops = new List<string> { "Boneyard Shop", "Factory Shop", "Pusworks Shop", "Labs Shop", "Inferno Shop" };
        // ShopId is the level's position in this list, or -1 when the current level is not listed;
        // items with ShopId -1 appear in every shop.
        ShopId = shops.IndexOf(save.CurrentLevel);
        LocalizedChapterText.Key = save.CurrentLevel;
        LocalizedChapterText.OnLanguageChanged();
        foreach (var shopkeeper in ShopKeepers.Keys)
        {
            // Only the shopkeeper whose key equals the current level name is shown.
            ShopKeepers[shopkeeper].gameObject.SetActive(save.CurrentLevel == shopkeeper);
        }

        var types = new List<KeyValuePair<string, EquippableType>>
        {
            new KeyValuePair<string, EquippableType>("Weapons", EquippableType.Weapon),
            new KeyValuePair<string, EquippableType>("Ultimates", EquippableType.Ultimate),
            new KeyValuePair<string, EquippableType>("Upgrade Slots", EquippableType.Special),
            new KeyValuePair<string, EquippableType>("Upgrades", EquippableType.Upgrade)
        };

        foreach (var kv in types)
        {
            // An item qualifies when it carries a ShopItem for this shop or for all shops;
            // qualifying items are listed from cheapest to dearest.
            var items = EquippableManager.GetAvailable(kv.Value, false).Where(e => e.GetComponent<ShopItem>() != null && (e.GetComponent<ShopItem>().ShopId == ShopId || e.GetComponent<ShopItem>().ShopId == -1)).OrderBy(d => d.GetComponent<ShopItem>().Cost);
            // Types with no qualifying items get no header.
            if (items.Count() == 0)
                continue;
            var title = Instantiate(TitlePrefab, Vector3.zero, Quaternion.identity, ItemList);
            titles.Add(kv.Value, title);
            foreach (var item in items)
            {
                var shopItem = item.GetComponent<ShopItem>();
                if (shopItem == null)
                    continue;
                if (shopItem.ShopId == ShopId || shopItem.ShopId == -1)
                {
                    // Ownership is taken from the save's bought list before the row first reads
                    // it.
                    shopItem.Owned = save.Bought.Contains(item.Id);
                    var row = Instantiate(RowPrefab, Vector3.zero, Quaternion.identity, ItemList);
                    row.Initialize(item, this);
                }
            }
        }
        UpdateTitles();
        UpdateLoadSlotCost();

        Game.Instance.FadeIn();
        if (Music != null)
        {
            MusicManager.CrossFade(Music, false);
        }
        GetComponentInChildren<Selectable>().Select();
        // The load-slot title is rebuilt on a language change because it joins a localized string
        // with the load count.
        Game.Instance.LocalizationManager.LanguageChanged += UpdateLoadSlotCost;
    }

    private void OnDestroy()
    {
        Game.Instance.LocalizationManager.LanguageChanged -= UpdateLoadSlotCost;
    }
}
