/*
 * Builds, from code alone, the object tree that Unity would load for the game's scenes. Start
 * creates the inactive Game object and wires every system field, the persistent UI, the prefabs
 * and the logo screen onto it. It then installs BuildScene as EngineHost.SceneBuilder and
 * activates everything. BuildScene later builds the slot screen or the main menu from the
 * HierarchyRepository that Start made. Every object comes from the small helpers at the end: Child
 * makes a RectTransform object, Add puts one component on a new child, Text and Row stack text,
 * localization and button components, and ReadData loads files from Data/.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Chronos;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// What the game's scenes would hold, built as Unity would load them: the first scene (the
/// persistent Game object with its systems, and the logo screen), then, through
/// EngineHost.SceneBuilder, "Select Slot" and "Menu"; any other scene comes up empty.
/// </summary>
public static class Boot
{
	/// <summary>
	/// Builds the first scene and wakes it (Game first, then the logos), and sets the builder of
	/// the later scenes. The data comes from Data/ beside the program. Under an inactive parent the
	/// Game object is built as a level scene's system prefab instead, returned, and nothing wakes.
	/// </summary>
	public static GameObject Start(Transform parent = null)
	{
		// Built inactive, so that every field is set before Awake reads it.
		var root = new GameObject("Game", typeof(RectTransform));
		root.SetActive(false);
		// With worldPositionStays false, a null parent leaves Game as a top-level scene object,
		// and a given parent keeps Game's local values unchanged.
		root.transform.SetParent(parent, false);
		var t = root.transform;
		var game = root.AddComponent<Game>();

		game.StoreManager = new StoreManager();
		game.LocalizationManager = Add<LocalizationManager>(t, "Localization");
		// The text is read from Data/Localization/English.txt; File.ReadAllText throws if it is
		// missing, which ends Start before anything wakes.
		game.LocalizationManager.Languages["English"] = new TextAsset(ReadData("Localization/English.txt"));
		var events = Child(t, "EventSystem");
		// The InControl input module sits on the same object as the EventSystem, where UI input
		// modules are looked up.
		game.EventSystem = events.AddComponent<EventSystem>();
		game.InputModule = events.AddComponent<InControlInputModule>();
		game.Controls = Add<Controls>(t, "Controls");
		game.DamageScaler = Add<DamageScaler>(t, "Damage Scaler");
		Add<MetaUnlockableManager>(t, "Meta Unlockables");
		// This Levels object is the one BuildSelectSlot later reads back through Game.Instance, so
		// the selector and all three slot cards share it.
		game.Levels = Levels.Load(ReadData("Levels.json"));
		game.PauseInterval = new Interval();

		game.GameClock = Add<GlobalClock>(t, "Game Clock");
		game.InterfaceClock = Add<GlobalClock>(t, "Interface Clock");
		// This key must stay equal to the selection tracker's globalClockKey set below, or the
		// tracker's Timeline will not follow this clock.
		game.InterfaceClock.key = "Interface";

		game.GameCamera = Add<Camera>(t, "Game Camera");
		game.GameCamera.gameObject.tag = "MainCamera";
		// The follow component lives on the game camera's own object and is pointed back at that
		// camera.
		game.CameraFollow = game.GameCamera.gameObject.AddComponent<CameraFollow>();
		game.CameraFollow.Camera = game.GameCamera;
		game.ScreenCamera = Add<Camera>(t, "Screen Camera");
		game.UICamera = Add<Camera>(t, "UI Camera");
		game.PersistentCamera = Add<Camera>(t, "Persistent Camera");

		var screen = Child(t, "Screen");
		game.ColorReduction = screen.AddComponent<ColorReduction>();
		game.ResolutionScaler = screen.AddComponent<RenderTargetResolutionScaler>();
		game.ResolutionScaler.ScreenQuad = Add<MeshRenderer>(screen.transform, "Screen Quad");
		game.ResolutionScaler.UIQuad = Add<MeshRenderer>(screen.transform, "UI Quad");
		var scheme = Add<ColorScheme>(screen.transform, "Auto");
		scheme.Name = "Auto";
		// Clone gives the scheme its own array, so later writes into the reduction's Colors do not
		// change it. SetThemeFromOptions finds schemes by Name, and "Auto" leaves Auto true.
		scheme.Colors = (Color[])game.ColorReduction.Colors.Clone();

		// One shared 16×16 sprite stands in for every icon below.
		var blank = Blank();
		game.FontTexture = new Texture2D(128, 128);
		game.MousePointerTexture = new Texture2D(32, 32);
		game.Icons = ScriptableObject.CreateInstance<IconSet>();
		game.Icons.Objective1 = game.Icons.Objective2 = game.Icons.Objective3 = blank;
		game.Icons.Error = game.Icons.Ok = game.Icons.Palette = game.Icons.Unlock = blank;
		game.Sounds = ScriptableObject.CreateInstance<UISounds>();
		// Each Clip is a silent mono clip; at the default 0.25 s that is 11025 samples at 44100
		// Hz.
		game.Sounds.SelectionChanged = Clip("Selection Changed");
		game.Sounds.Confirm = Clip("Confirm");
		game.Sounds.Back = Clip("Back");
		game.Sounds.Equip = Clip("Equip");
		game.Sounds.Unequip = Clip("Unequip");
		game.Sounds.Purchase = Clip("Purchase");
		game.Sounds.Denied = Clip("Denied");

		game.SteamPlatform = ScriptableObject.CreateInstance<SteamPlatform>();
		game.SteamPlatform.name = "Steam";
		// The Steam platform gets a DummyLeaderboard instance as its leaderboard.
		game.SteamPlatform.Leaderboard = ScriptableObject.CreateInstance<DummyLeaderboard>();
		game.DummyPlatform = ScriptableObject.CreateInstance<DummyPlatform>();
		game.ExpoPlatform = ScriptableObject.CreateInstance<ExpoPlatform>();
		game.KartridgePlatform = ScriptableObject.CreateInstance<KartridgePlatform>();
		game.SwitchPlatform = ScriptableObject.CreateInstance<SwitchPlatform>();

		// The persistent UI: notifications, the modal dialog, and the tip and loading texts.
		var canvas = Child(t, "Canvas");
		canvas.AddComponent<Canvas>();
		game.NotificationsUI = Add<NotificationsUI>(canvas.transform, "Notifications");
		// The cast holds because Child always creates a RectTransform, so notifications are
		// parented to the Notifications object itself.
		game.NotificationsUI.Parent = (RectTransform)game.NotificationsUI.transform;
		// The modal sits 200 units below the canvas centre, and its button sits at the modal's own
		// origin.
		var modal = Child(canvas.transform, "Modal", 0, -200);
		game.ModalAnimator = modal.AddComponent<Animator>();
		game.ModalTitle = Add<TextMeshProUGUI>(modal.transform, "Title");
		game.ModalDescription = Add<TextMeshProUGUI>(modal.transform, "Description");
		game.ModalButton = MakeButton(modal.transform, "Button", 0, 0);
		// Not reached by moving the selection; ShowModal selects it.
		game.ModalButton.navigation = new Navigation { mode = Navigation.Mode.None };
		game.ModalButtonText = Add<TextMeshProUGUI>(game.ModalButton.transform, "Text");
		game.TipText = Add<TextMeshProUGUI>(canvas.transform, "Tip");
		game.LoadingText = Add<TextMeshProUGUI>(canvas.transform, "Loading");
		// The world canvas hangs directly under Game, not under the screen-space Canvas.
		game.WorldCanvas = Add<Canvas>(t, "World Canvas");

		// Prefabs: kept inactive under the Game object, so that only their copies come alive.
		var prefabs = Child(t, "Prefabs");
		prefabs.SetActive(false);
		// Because it is built under the inactive Prefabs object, the tracker never wakes here;
		// only its copies do.
		var tracker = Child(prefabs.transform, "Selection Tracker");
		game.SelectionTrackerPrefab = tracker.AddComponent<SelectionTrackerUI>();
		game.SelectionTrackerPrefab.Image = Add<Image>(tracker.transform, "Highlight");
		game.SelectionTrackerPrefab.Timeline = tracker.AddComponent<Timeline>();
		game.SelectionTrackerPrefab.Timeline.globalClockKey = "Interface";
		// The tracker reuses the same SelectionChanged clip as the UI sounds, not a copy of it.
		game.SelectionTrackerPrefab.ChangeSelectionClip = game.Sounds.SelectionChanged;
		var notification = Child(prefabs.transform, "Notification");
		game.NotificationsUI.NotificationPrefab = notification.AddComponent<NotificationUI>();
		game.NotificationsUI.NotificationPrefab.Text = Add<TextMeshProUGUI>(notification.transform, "Text");
		game.NotificationsUI.NotificationPrefab.Icon = Add<Image>(notification.transform, "Icon");
		// The option widgets are built under the same inactive Prefabs object; the scene builder
		// captures this repository for the menu's options screen.
		var repository = Repository(prefabs.transform);

		// The logo screen: the video, then the "Cuddle" animation, whose events play the pling
		// and go on to the slot screen.
		var logos = new GameObject("Logos", typeof(RectTransform));
		// The logos are a separate top-level object, kept inactive until the fields of LogosUI are
		// set.
		logos.SetActive(false);
		var logosUI = logos.AddComponent<LogosUI>();
		logosUI.CuddleAnimator = logos.AddComponent<Animator>();
		// Animation events call methods by name on the Logos object's components: PlayPling a
		// quarter of the way into the one-second clip, and CuddleDone at its end.
		logosUI.CuddleAnimator.AddClip(new AnimationClip { name = "Cuddle", length = 1f, events = new[] {
			new AnimationEvent { time = 0.25f, functionName = "PlayPling" },
			new AnimationEvent { time = 1f, functionName = "CuddleDone" } } });
		// Zensalio has a single event, at the end of its one-second length.
		logosUI.CuddleAnimator.AddClip(new AnimationClip { name = "Zensalio", length = 1f, events = new[] {
			new AnimationEvent { time = 1f, functionName = "ZensalioDone" } } });
		logosUI.Pling = logos.AddComponent<AudioSource>();
		logosUI.Pling.clip = Clip("Pling");
		logosUI.SollenexLogoClip = new VideoClip { name = "Logo", length = 1.0 };

		// The builder is installed before anything wakes, so a scene load requested during Awake
		// already finds it.
		EngineHost.SceneBuilder = name => BuildScene(name, repository);
		// Activating the root first wakes Game and its active children before the logos.
		root.SetActive(true);
		// The logos come up only when Game is top level. Under a parent they stay inactive for
		// good, since nothing else activates them.
		logos.SetActive(parent == null);
		return root;
	}

	static void BuildScene(string name, HierarchyRepository repository)
	{
		// The scene name is matched exactly and case-sensitively, so "menu" would fall through to
		// the empty default.
		switch (name)
		{
			case "Select Slot":
				BuildSelectSlot();
				break;
			case "Menu":
				BuildMenu(repository);
				break;
			default:
				Debug.Log($"Scene \"{name}\" comes up empty: this example builds only \"Select Slot\" and \"Menu\".");
				break;
		}
	}

	/// <summary>
	/// Three slot cards side by side (Left/Right move between them); a press on a card picks its
	/// slot.
	/// </summary>
	static void BuildSelectSlot()
	{
		var levels = Game.Instance.Levels;
		// A fresh EquippableManager is made at scene root each time this scene builds, with one
		// child item per entry in Equippables.json.
		var equippables = new GameObject("Equippables").AddComponent<EquippableManager>();
		equippables.Load(ReadData("Equippables.json"));
		var canvas = new GameObject("Canvas", typeof(RectTransform));
		canvas.AddComponent<Canvas>();
		var selector = Add<SlotSelectorUI>(canvas.transform, "Slot Selector");
		// The selector's SavePrefab is a freshly created Save instance.
		selector.SavePrefab = ScriptableObject.CreateInstance<Save>();
		selector.Levels = levels;
		selector.Slots = new SlotUI[3];
		for (int i = 0; i < 3; i++)
		{
			// Cards sit 110 units apart around the centre: i = 0, 1, 2 gives x = -110, 0, 110,
			// named "Slot 1" to "Slot 3".
			var button = MakeButton(selector.transform, $"Slot {i + 1}", (i - 1) * 110, 0);
			var slot = button.gameObject.AddComponent<SlotUI>();
			var c = slot.transform;
			slot.Button = button;
			// Each card's click calls SetSaveSlot on that card's own SlotUI.
			button.onClick.AddListener(slot.SetSaveSlot);
			slot.SlotText = Add<TextMeshProUGUI>(c, "Slot");
			// The Used, Empty and Deleting canvas groups are sibling children of the card, and the
			// currency, cleared count, bar and weapon belong to Used.
			slot.UsedGroup = Add<CanvasGroup>(c, "Used");
			slot.CurrencyText = Add<TextMeshProUGUI>(slot.UsedGroup.transform, "Currency");
			slot.ClearedText = Add<TextMeshProUGUI>(slot.UsedGroup.transform, "Cleared");
			slot.Bar = Add<Image>(slot.UsedGroup.transform, "Bar");
			slot.Weapon = Add<Image>(slot.UsedGroup.transform, "Weapon");
			slot.EmptyGroup = Add<CanvasGroup>(c, "Empty");
			slot.DeletingGroup = Add<CanvasGroup>(c, "Deleting");
			slot.Deleting = Add<Image>(slot.DeletingGroup.transform, "Fill");
			slot.Protagonist = Add<Image>(c, "Protagonist");
			// Two blank frames each for the idle and the active animation.
			slot.FramesIdle = new[] { Blank(), Blank() };
			slot.FramesActive = new[] { Blank(), Blank() };
			slot.EquippableManager = equippables;
			slot.Levels = levels;
			selector.Slots[i] = slot;
		}
		// The first card is the default selection.
		selector.DefaultSelected = selector.Slots[0].Button;
	}

	/// <summary>
	/// The main menu: Campaign (to "Map"), Arcade (to "Character Selection"), Options and Exit,
	/// top to bottom, with the patch notes and the options screen.
	/// </summary>
	static void BuildMenu(HierarchyRepository repository)
	{
		var canvas = new GameObject("Canvas", typeof(RectTransform));
		canvas.AddComponent<Canvas>();
		var menu = Add<MenuScreenUI>(canvas.transform, "Menu");
		var m = menu.transform;
		menu.CanvasGroup = menu.gameObject.AddComponent<CanvasGroup>();
		menu.CameraTarget = Child(m, "Camera Target").transform;
		menu.Music = Clip("Menu Music", 30f);
		menu.CheatClip = Clip("Cheat");
		menu.Buttons = Child(m, "Buttons").transform;
		var loader = menu.gameObject.AddComponent<FadeThenLoad>();
		var quit = menu.gameObject.AddComponent<Quit>();
		// The buttons are 20 units apart, at y = 30, 10, -10 and -30.
		var campaign = MakeButton(menu.Buttons, "Campaign", 0, 30);
		// "Map" and "Character Selection" are not among the names BuildScene handles, so they load
		// as empty scenes here.
		campaign.onClick.AddListener(() => loader.LoadScene("Map"));
		var arcade = MakeButton(menu.Buttons, "Arcade", 0, 10);
		arcade.onClick.AddListener(() => loader.LoadScene("Character Selection"));
		var options = MakeButton(menu.Buttons, "Options", 0, -10);
		var exit = MakeButton(menu.Buttons, "Exit", 0, -30);
		exit.onClick.AddListener(quit.DoQuit);
		menu.CampaignButton = campaign.gameObject;
		menu.ArcadeButton = arcade;
		menu.ExitButton = exit.gameObject;
		// All four buttons are listed, including Options, which has no field of its own on the
		// menu.
		menu.PossiblySelectedGameObjects = new List<GameObject> { campaign.gameObject, arcade.gameObject, options.gameObject, exit.gameObject };

		var notes = Child(m, "Patch Notes");
		menu.PatchNotesCanvasGroup = notes.AddComponent<CanvasGroup>();
		// The patch notes start fully transparent.
		menu.PatchNotesCanvasGroup.alpha = 0f;
		menu.PatchNotesScrollRect = notes.AddComponent<ScrollRect>();
		// The cast holds because Child always adds a RectTransform.
		menu.PatchNotesContent = (RectTransform)Child(notes.transform, "Content").transform;

		// Outside the menu's own subtree, so a selection inside the options is not taken for a
		// menu item.
		menu.OptionsUI = Options(null, repository);
		// The Options button only calls ShowOptions; the options screen shares the prefabs under
		// the Game object through the repository.
		options.onClick.AddListener(menu.OptionsUI.ShowOptions);
	}

	/// <summary>
	/// The options screen on a canvas of its own under parent, built from the repository's widgets.
	/// </summary>
	public static OptionsUI Options(Transform parent, HierarchyRepository repository)
	{
		var canvas = Child(parent, "Options Canvas");
		// The options get a Canvas of their own, separate from the menu's.
		canvas.AddComponent<Canvas>();
		var options = Add<OptionsUI>(canvas.transform, "Options");
		options.Repository = repository;
		options.Animator = options.gameObject.AddComponent<Animator>();
		options.CanvasGroup = options.gameObject.AddComponent<CanvasGroup>();
		// Widgets from the repository are meant to hang under this Root child.
		options.RootElement = Child(options.transform, "Root").transform;
		return options;
	}

	/// <summary>
	/// The widget prefabs that the options hierarchy builds itself from.
	/// </summary>
	public static HierarchyRepository Repository(Transform prefabs)
	{
		// The repository is a ScriptableObject whose fields point at the inactive widget objects
		// under prefabs.
		var r = ScriptableObject.CreateInstance<HierarchyRepository>();
		r.Button = Row<HButtonUI>(prefabs, "HButton");
		// Row puts the Button and the LocalizedTextUI on the row's own object, so GetComponent
		// finds both here.
		r.Button.Button = r.Button.GetComponent<Button>();
		r.Button.LocalizedTextUI = r.Button.GetComponent<LocalizedTextUI>();
		r.ConfirmButton = Row<HConfirmButtonUI>(prefabs, "HConfirmButton");
		r.ConfirmButton.Button = r.ConfirmButton.GetComponent<Button>();
		r.ConfirmButton.LocalizedTextUI = r.ConfirmButton.GetComponent<LocalizedTextUI>();
		// The confirm button is a second button, 60 units right of the row's origin.
		r.ConfirmButton.ConfirmButton = MakeButton(r.ConfirmButton.transform, "Confirm", 60, 0);
		// A toggle is a text object with a Toggle instead of a Button, and it keeps the default
		// size rather than Row's 100×12.
		r.Toggle = Text(prefabs, "HToggle").gameObject.AddComponent<HToggleUI>();
		r.Toggle.Toggle = r.Toggle.gameObject.AddComponent<Toggle>();
		r.Toggle.LocalizedTextUI = r.Toggle.GetComponent<LocalizedTextUI>();
		// A label is plain localized text with no selectable component.
		r.Label = Text(prefabs, "HLabel").gameObject.AddComponent<HLabelUI>();
		r.Label.LocalizedTextUI = r.Label.GetComponent<LocalizedTextUI>();
		// A pane is a plain object holding a Contents child and a localized Title child.
		r.Pane = Child(prefabs, "HPane").AddComponent<HPaneUI>();
		r.Pane.Animator = r.Pane.gameObject.AddComponent<Animator>();
		r.Pane.Contents = Child(r.Pane.transform, "Contents").transform;
		r.Pane.LocalizedTextUI = Text(r.Pane.transform, "Title");
		r.GroupSelector = Row<HGroupSelectorUI>(prefabs, "HGroupSelector");
		r.GroupSelector.Button = r.GroupSelector.GetComponent<Button>();
		r.GroupSelector.LocalizedTextUI = r.GroupSelector.GetComponent<LocalizedTextUI>();
		r.GroupSelector.Image = Add<Image>(r.GroupSelector.transform, "Background");
		r.MultiItem = Row<HMultiItemUI>(prefabs, "HMultiItem");
		r.MultiItem.Button = r.MultiItem.GetComponent<Button>();
		r.MultiItem.LocalizedTextUI = r.MultiItem.GetComponent<LocalizedTextUI>();
		r.MultiItem.CheckMark = Add<Image>(r.MultiItem.transform, "Check Mark");
		r.MultiSelector = Row<HMultiSelectorUI>(prefabs, "HMultiSelector");
		r.MultiSelector.Button = r.MultiSelector.GetComponent<Button>();
		r.MultiSelector.LocalizedTextUI = r.MultiSelector.GetComponent<LocalizedTextUI>();
		r.MultiSelector.LocalizedValueTextUI = Text(r.MultiSelector.transform, "Value");
		r.MultiSelector.Image = Add<Image>(r.MultiSelector.transform, "Background");
		r.ActionBinding = ActionBinding(prefabs, "HActionBinding");
		// Both binding widgets are built the same way and differ only in their object name.
		r.ActionBindingController = ActionBinding(prefabs, "HActionBindingController");
		return r;
	}

	static HActionBindingUI ActionBinding(Transform prefabs, string name)
	{
		var binding = Row<HActionBindingUI>(prefabs, name);
		binding.Button = binding.GetComponent<Button>();
		binding.LocalizedTextUI = binding.GetComponent<LocalizedTextUI>();
		// The Clear button sits 60 units right, mirroring the confirm button's offset.
		binding.ClearButton = MakeButton(binding.transform, "Clear", 60, 0);
		binding.BindingText = Add<TextMeshProUGUI>(binding.transform, "Binding");
		return binding;
	}

	/// <summary>
	/// A 12-unit high row whose localized text is its button, with the component T.
	/// </summary>
	static T Row<T>(Transform parent, string name) where T : Component
	{
		// The row's object carries the text, the localization, the Button and T, all on one
		// GameObject.
		var text = Text(parent, name);
		((RectTransform)text.transform).sizeDelta = new Vector2(100, 12);
		text.gameObject.AddComponent<Button>();
		return text.gameObject.AddComponent<T>();
	}

	public static LocalizedTextUI Text(Transform parent, string name)
	{
		// TextMeshProUGUI is added first, then LocalizedTextUI on the same object.
		return Add<TextMeshProUGUI>(parent, name).gameObject.AddComponent<LocalizedTextUI>();
	}

	static Button MakeButton(Transform parent, string name, float x, float y)
	{
		var go = Child(parent, name, x, y);
		// The Image gives the button something drawn on screen.
		go.AddComponent<Image>();
		return go.AddComponent<Button>();
	}

	public static T Add<T>(Transform parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	public static GameObject Child(Transform parent, string name, float x = 0, float y = 0)
	{
		// Passing RectTransform to the constructor is what makes every (RectTransform) cast in
		// this class hold.
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		// The position is set after parenting, so x and y are in the parent's local units; z is
		// always 0.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static Sprite Blank()
	{
		// A new 16×16 texture for each call, using the full rect, a centred pivot and 16 pixels
		// per unit, so the sprite is one unit wide.
		return Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 16);
	}

	public static AudioClip Clip(string name, float seconds = 0.25f)
	{
		// Samples = (int)(44100 × seconds), truncated: 0.25 gives 11025 and 30 gives 1,323,000.
		// The clip is mono, at 44100 Hz, and not streamed.
		return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
	}

	static string ReadData(string file)
	{
		// Paths resolve under Data beside the program, and a nested name such as
		// "Localization/English.txt" is combined as given.
		return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file));
	}
}
