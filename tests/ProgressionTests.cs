using System.Linq;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressionTests
{
	[Fact]
	public void UpgradesChangeThePlayer()
	{
		TestWorld.Reset();
		LevelScene.Equippables(null);
		var player = new GameObject("Player").AddComponent<Player>();
		player.Health = player.gameObject.AddComponent<Health>();
		int equipped = 0;
		player.Equipped += (p, item) => equipped++;

		EquippableManager.GetByName("Health Upgrade").Equip(player);
		EquippableManager.GetByName("Accuracy Upgrade").Equip(player);
		Assert.Equal(13, player.Health.Max);
		Assert.Equal(13, player.Health.Value);
		Assert.Equal(0.5f, player.Accuracy);
		Assert.Equal(2, player.EquippedItems.Count);
		Assert.Equal(2, equipped);
	}

	/// <summary>
	/// The shop scene of a level that is no shop: it sells the items of every shop (the upgrade
	/// slots and the load slot), with the save holding the gems and the bought items given.
	/// </summary>
	static ShopScreenUI Shop(int gems, string bought)
	{
		TestWorld.Reset();
		Game.SaveSlot = 0;
		Boot.Start();
		EngineHost.Frame();
		var save = TestWorld.LoadSave();
		save.Gems = gems;
		if (bought != null) save.Bought.Add(bought);
		var items = LevelScene.Equippables(null);

		var shop = new GameObject("Shop", typeof(RectTransform)).AddComponent<ShopScreenUI>();
		shop.gameObject.AddComponent<Canvas>();
		shop.CurrencyText = shop.gameObject.AddComponent<Text>();
		shop.gameObject.AddComponent<TextMeshProUGUI>();
		shop.LocalizedChapterText = shop.gameObject.AddComponent<LocalizedTextUI>();
		shop.ItemList = new GameObject("Items", typeof(RectTransform)).transform;
		shop.ItemList.SetParent(shop.transform, false);
		shop.LoadSlotCosts = new[] { 100, 200 };
		shop.LoadSlotItem = items.transform.Find("Load Slot").GetComponent<ShopItem>();
		// Prefabs are kept under an inactive object, so that only their copies come alive.
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		shop.TitlePrefab = new GameObject("Title", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
		shop.TitlePrefab.transform.SetParent(prefabs.transform, false);
		var row = new GameObject("Row", typeof(RectTransform));
		row.transform.SetParent(prefabs.transform, false);
		shop.RowPrefab = row.AddComponent<ShopItemIconUI>();
		shop.RowPrefab.Animator = row.AddComponent<Animator>();
		shop.RowPrefab.Icon = shop.RowPrefab.LockIcon = shop.RowPrefab.OwnedIcon = row.AddComponent<Image>();
		shop.RowPrefab.TitleText = shop.RowPrefab.DescriptionText = row.AddComponent<TextMeshProUGUI>();
		shop.RowPrefab.CostText = shop.RowPrefab.EquipCostText = row.AddComponent<Text>();
		EngineHost.Frames(2);
		return shop;
	}

	/// <summary>
	/// Selects the item's row and presses Ok, as the player buys in the shop.
	/// </summary>
	static void Buy(ShopScreenUI shop, string id)
	{
		var row = shop.ItemList.GetComponentsInChildren<ShopItemIconUI>().Single(r => r.Item.Id == id);
		Game.Instance.EventSystem.SetSelectedGameObject(row.gameObject);
		EngineHost.Frame();
		TestWorld.Press(Key.Return, 1);
	}

	[Fact]
	public void PurchaseSpendsThePriceAndAddsToTheSave()
	{
		var shop = Shop(300, null);
		Buy(shop, "Load Slot");

		var written = Stored.Save();
		Assert.Equal(200, written.Gems);
		Assert.Equal(1, written.EquipmentLoad);
		Assert.Contains("Load Slot", written.Bought);
		// The next load slot costs the next tier.
		Assert.Equal(200, shop.LoadSlotItem.Cost);
	}

	/// <summary>
	/// At a frame rate below the physics rate, two physics steps run in the frame of the press:
	/// the press still buys one load slot.
	/// </summary>
	[Fact]
	public void OnePressBuysOnceWhenTwoPhysicsStepsRunInItsFrame()
	{
		var shop = Shop(300, null);
		Time.fixedDeltaTime = 1f / 120;
		Buy(shop, "Load Slot");

		var written = Stored.Save();
		Assert.Equal(200, written.Gems);
		Assert.Equal(1, written.EquipmentLoad);
	}

	[Theory]
	[InlineData("Slot 1", 50, null, true)]
	[InlineData("Slot 1", 49, null, false)]
	[InlineData("Slot 1", 1000, "Slot 1", false)]
	[InlineData("Slot 2", 1000, null, false)]
	[InlineData("Slot 2", 150, "Slot 1", true)]
	public void ShopSellsOnlyWhatIsAffordableUnlockedAndNotOwned(string id, int gems, string bought, bool sold)
	{
		var shop = Shop(gems, bought);
		Buy(shop, id);
		var cost = EquippableManager.GetByName(id).GetComponent<ShopItem>().Cost;
		Assert.Equal(sold ? gems - cost : gems, shop.Save.Gems);
		Assert.Equal((bought == id ? 1 : 0) + (sold ? 1 : 0), shop.Save.Bought.Count(b => b == id));
	}

	[Fact]
	public void AnItemBoughtOnceIsNotSoldAgainInTheSameVisit()
	{
		var shop = Shop(1000, null);
		Buy(shop, "Slot 1");
		Buy(shop, "Slot 1");
		Assert.Equal(1000 - 50, shop.Save.Gems);
		Assert.Single(shop.Save.Bought, "Slot 1");
	}

	/// <summary>
	/// The slot screen as the game reaches it after the logos: a slot with nothing cleared shows
	/// the empty card, one whose tutorial is cleared shows its progress.
	/// </summary>
	[Fact]
	public void OnlyASlotWithProgressShowsAsUsed()
	{
		var save = TestWorld.Boot();
		Game.SaveSlot = 1;
		save.GetOrCreateSaveData("Tutorial").Cleared = true;
		save.Save();
		Game.SaveSlot = 0;
		TestWorld.WaitForScene("Select Slot");
		EngineHost.Frames(120);

		var slots = UnityEngine.Object.FindObjectOfType<SlotSelectorUI>().Slots;
		Assert.Equal(1, slots[0].EmptyGroup.alpha, 2);
		Assert.Equal(0, slots[0].UsedGroup.alpha, 2);
		Assert.Equal(1, slots[1].UsedGroup.alpha, 2);
		Assert.StartsWith("1/", slots[1].ClearedText.text);
	}

	/// <summary>
	/// A slot with progress whose weapon was unequipped shows its progress with no weapon, and the
	/// slots after it still show.
	/// </summary>
	[Fact]
	public void ASlotWithNoWeaponEquippedShowsAndSoDoTheNext()
	{
		var save = TestWorld.Boot();
		save.GetOrCreateSaveData("Tutorial").Cleared = true;
		save.EquippedWeapon = "";
		save.Save();
		TestWorld.WaitForScene("Select Slot");
		EngineHost.Frames(120);

		var slots = UnityEngine.Object.FindObjectOfType<SlotSelectorUI>().Slots;
		Assert.Equal(1, slots[0].UsedGroup.alpha, 2);
		Assert.Null(slots[0].Weapon.sprite);
		Assert.Equal(1, slots[1].EmptyGroup.alpha, 2);
		Assert.Equal(1, slots[2].EmptyGroup.alpha, 2);
	}

	static MetaUnlockable Unlockable(string key, int threshold)
	{
		var unlockable = new GameObject(key).AddComponent<MetaUnlockable>();
		unlockable.Key = key;
		unlockable.Threshold = threshold;
		return unlockable;
	}

	[Fact]
	public void ReachedThresholdsUnlock()
	{
		TestWorld.Reset();
		Game.SaveSlot = 0;
		Boot.Start();
		var save = TestWorld.LoadSave();
		save.AccumulatedGems = 100;
		save.Unlocks.Add("Saved");
		var reached = Unlockable("Reached", 100);
		var above = Unlockable("Above", 101);
		var saved = Unlockable("Saved", 500);
		// The manager under Game populates its list as it starts.
		EngineHost.Frame();

		Assert.True(reached.Unlocked);
		Assert.Contains("Reached", save.Unlocks);
		Assert.False(above.Unlocked);
		Assert.DoesNotContain("Above", save.Unlocks);
		Assert.True(saved.Unlocked);
	}

	[Fact]
	public void UnlocksFollowTheGemsCountedUp()
	{
		TestWorld.Reset();
		Game.SaveSlot = 0;
		Boot.Start();
		var high = Unlockable("High", 250);
		var low = Unlockable("Low", 100);
		EngineHost.Frame();
		var manager = MetaUnlockableManager.Instance;

		// As the death screen counts the gems up: previous and next unlock, then what unlocks.
		Assert.Null(manager.PreviousUnlock(99));
		Assert.Same(low, manager.NextUnlock(99));
		Assert.Same(low, manager.PreviousUnlock(100));
		Assert.Same(high, manager.NextUnlock(100));
		Assert.Same(high, manager.NextUnlock(101));
		Assert.Null(manager.NextUnlock(251));
		Assert.Empty(manager.Unlock(99));
		Assert.Equal(new[] { low }, manager.Unlock(100));
		Assert.Equal(new[] { high }, manager.Unlock(300));
		Assert.Equal(new[] { "Low", "High" }, TestWorld.LoadSave().Unlocks);
	}
}
