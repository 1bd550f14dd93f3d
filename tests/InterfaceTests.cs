using System.Linq;
using Chronos;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InterfaceTests
{
	[Fact]
	public void CountSelectorChangesHowManyTheDebugScreenSpawns()
	{
		TestWorld.Reset();
		Boot.Start();
		// Currency, the screen's first type, spawned through the pools of the GemSpawner.
		var prefabs = new GameObject("Prefabs");
		// The template sits under an inactive parent, so FindObjectsOfType skips it and the counts
		// below see only spawned gems.
		prefabs.SetActive(false);
		var gem = new GameObject("Gem");
		gem.transform.SetParent(prefabs.transform);
		gem.AddComponent<Rigidbody2D>();
		gem.AddComponent<Timeline>();
		var config = ScriptableObject.CreateInstance<GemSpawnerConfig>();
		// All four gem kinds share one pool object, so whichever kind the spawner picks is counted
		// as a PoolObject.
		config.SmallGem = config.BigGem = config.Heart = config.Charge = gem.AddComponent<PoolObject>();
		new GameObject("Gem Spawner").AddComponent<GemSpawner>().Config = config;
		var monitor = new GameObject("Performance").AddComponent<PerformanceMonitorUI>();
		monitor.Text = monitor.gameObject.AddComponent<TextMeshProUGUI>();

		var panel = new GameObject("Debug Spawn", typeof(RectTransform));
		// Kept inactive while wired so its components start only at the SetActive(true) below,
		// once every field is set.
		panel.SetActive(false);
		panel.AddComponent<Canvas>();
		var ui = panel.AddComponent<DebugSpawnUI>();
		ui.CanvasGroup = panel.AddComponent<CanvasGroup>();
		// Start flips it: the panel opens shown.
		ui.CanvasGroup.interactable = false;
		ui.CountText = panel.AddComponent<Text>();
		ui.Enemies = new Enemy[0];
		ui.TypeSelector = Control<SelectorUI>(panel, "Type");
		ui.CountSelector = Control<SelectorUI>(panel, "Count");
		ui.MethodSelector = Control<SelectorUI>(panel, "Method");
		// The three selectors share one label.
		ui.TypeSelector.Text = ui.CountSelector.Text = ui.MethodSelector.Text = Control<Text>(panel, "Label");
		ui.SpawnButton = Control<Button>(panel, "Spawn");
		ui.CurrencyPoint = new GameObject("Currency Point").AddComponent<SpawnPoint>();
		panel.SetActive(true);
		// One frame lets Start run before any input arrives.
		EngineHost.Frame();

		Press(ui.SpawnButton, Key.Return);
		// At the starting count, one press spawns exactly one gem.
		Assert.Single(Object.FindObjectsOfType<PoolObject>());
		Press(ui.CountSelector, Key.RightArrow);
		Press(ui.SpawnButton, Key.Return);

		// The first gem stays, and after one step right the count selector spawns five more.
		Assert.Equal(1 + 5, Object.FindObjectsOfType<PoolObject>().Length);
	}

	static T Control<T>(GameObject panel, string name) where T : Component
	{
		// Parented with worldPositionStays false so the control keeps its own local layout under
		// the panel.
		var control = new GameObject(name, typeof(RectTransform));
		control.transform.SetParent(panel.transform, false);
		return control.AddComponent<T>();
	}

	/// <summary>
	/// Moves the selection to the control, as the arrows would, and presses the key for a frame.
	/// </summary>
	static void Press(Selectable control, Key key)
	{
		Game.Instance.EventSystem.SetSelectedGameObject(control.gameObject);
		// Held for a single frame, so the press registers once.
		TestWorld.Press(key, 1);
	}

	/// <summary>
	/// The highlight follows the selected button of a scene; once nothing is selected it fades
	/// out, its trail with it.
	/// </summary>
	[Fact]
	public void SelectionHighlightAndItsTrailHideWithNothingSelected()
	{
		TestWorld.Boot();
		Button button = null;
		TestWorld.Scene("Buttons", () =>
		{
			var canvas = new GameObject("Canvas", typeof(RectTransform));
			canvas.AddComponent<Canvas>();
			button = Boot.Add<Button>(canvas.transform, "Button");
		});
		TestWorld.Load("Buttons");
		Game.Instance.EventSystem.SetSelectedGameObject(button.gameObject);
		EngineHost.Frames(60);
		var highlights = Object.FindObjectsOfType<Image>().Where(i => i.name.StartsWith("Highlight")).ToArray();
		// The highlight and its trail make up ten images whose names start with "Highlight".
		Assert.Equal(10, highlights.Length);
		Assert.All(highlights, h => Assert.True(h.color.a > 0.5f));

		Game.Instance.EventSystem.SetSelectedGameObject(null);
		// Gives the fade-out ample frames to drop every image below the alpha limit.
		EngineHost.Frames(300);

		Assert.All(highlights, h => Assert.True(h.color.a < 0.1f));
	}

	[Fact]
	public void SegmentedBarGrowsAndShrinksItsSegments()
	{
		TestWorld.Reset();
		var bar = new GameObject("Bar", typeof(RectTransform)).AddComponent<SegmentedBarUI>();
		bar.Timeline = bar.gameObject.AddComponent<Timeline>();
		bar.Container = (RectTransform)new GameObject("Container", typeof(RectTransform)).transform;
		var segment = new GameObject("Segment", typeof(RectTransform));
		bar.SegmentPrefab = segment.AddComponent<SegmentedBarSegmentUI>();
		bar.SegmentPrefab.Bar = segment.AddComponent<Image>();
		EngineHost.Frame();

		bar.Set(3, 3, 0);
		// Kept so the end can check that growing and shrinking reuse the first segment instead of
		// rebuilding it.
		var first = bar.Container.GetChild(0);
		bar.Set(5, 5, 0);
		Assert.Equal(5, bar.Container.childCount);
		// Shrinks from five segments to two.
		bar.Set(2, 1, 0);
		// The wave started by the growth outlives the shrink.
		EngineHost.Frames(60);

		Assert.Equal(2, bar.Container.childCount);
		Assert.Same(first, bar.Container.GetChild(0));
		// The prefab and the two segments left.
		Assert.Equal(3, Object.FindObjectsOfType<SegmentedBarSegmentUI>().Length);
	}

	[Fact]
	public void VerticalNavigationLinksActiveChildrenTopToBottom()
	{
		TestWorld.Reset();
		var root = new GameObject("Menu").transform;
		Button Item(float y)
		{
			var item = new GameObject("Item" + y).AddComponent<Button>();
			item.transform.SetParent(root, false);
			item.transform.localPosition = new Vector3(0, y, 0);
			return item;
		}
		// Made out of order, so the links must follow each item's y position rather than sibling
		// order.
		var bottom = Item(0);
		var top = Item(2);
		var middle = Item(1);
		// An inactive child is left out of the links.
		Item(3).gameObject.SetActive(false);

		UIUtils.SetupLoopingVerticalNavigation(root);
		Assert.Equal(Navigation.Mode.Explicit, top.navigation.mode);
		// Looping wraps the ends: up from the top goes to the bottom.
		Assert.Same(bottom, top.navigation.selectOnUp);
		Assert.Same(middle, top.navigation.selectOnDown);
		Assert.Same(top, bottom.navigation.selectOnDown);

		// With looping off, the ends get no link past themselves, while inner links stay as
		// before.
		UIUtils.SetupLoopingVerticalNavigation(root, null, null, false);
		Assert.Null(top.navigation.selectOnUp);
		Assert.Null(bottom.navigation.selectOnDown);
		Assert.Same(bottom, middle.navigation.selectOnDown);
	}

	[Fact]
	public void HorizontalNavigationLinksActiveChildrenLeftToRight()
	{
		TestWorld.Reset();
		var root = new GameObject("Row").transform;
		Button Item(float x)
		{
			var item = new GameObject("Item" + x).AddComponent<Button>();
			item.transform.SetParent(root, false);
			item.transform.localPosition = new Vector3(x, 0, 0);
			return item;
		}
		// Made out of order, so the links must follow each item's x position.
		var right = Item(2);
		var left = Item(0);
		var middle = Item(1);

		UIUtils.SetupLoopingHorizontalNavigation(root);
		Assert.Same(middle, left.navigation.selectOnRight);
		Assert.Same(right, middle.navigation.selectOnRight);
		Assert.Same(left, middle.navigation.selectOnLeft);
		// Looping wraps right from the rightmost item back to the leftmost.
		Assert.Same(left, right.navigation.selectOnRight);
		Assert.Same(right, left.navigation.selectOnLeft);
	}
}
