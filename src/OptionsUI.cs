/*
 * Builds and drives the options menu. InitializeStore receives the Options store, builds the
 * choice lists (languages, unlocked colour schemes, screen shake steps, volume steps, display
 * modes, resolutions and input bindings), finds the current index in each, and assembles a
 * HierarchyGroup tree whose callbacks write the chosen value into options and save it. The tree
 * becomes UI objects only on the first ShowOptions call, after the optional BeforeInstantiate hook
 * may replace it. ShowOptions and HideOptions pause and unpause the game, toggle the animator's
 * "Visible" flag and the canvas, and restore the earlier selection. Update turns the Back action
 * into moving left or closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Options reach this component through InitializeStore, and root is built there, so
/// InitializeStore must run before ShowOptions can instantiate anything.
/// </summary>
public class OptionsUI : StoreConsumer<Options> {
    public HierarchyRepository Repository;
    public Transform RootElement;
    public Animator Animator;
    public CanvasGroup CanvasGroup;

    /// <summary>
    /// Called at most once, on the first ShowOptions before instantiation; its return value
    /// replaces root, so it can change the tree before any UI exists.
    /// </summary>
    public Func<HierarchyGroup, HierarchyGroup> BeforeInstantiate;

    private Options         options;
    private Selectable      defaultSelected;
    private HierarchyGroup  root;

    /// <summary>
    /// Captured on every ShowOptions and reselected by HideOptions; it is still null during the
    /// HideOptions call at the end of InitializeStore, so that call changes no selection.
    /// </summary>
    private GameObject      selectedBeforeOpening = null;
    
    /// <summary>
    /// Ensures root.Instantiate runs only once, however often the menu is shown.
    /// </summary>
    private bool            hasInstantiated = false;

    /// <summary>
    /// Seconds the canvas has been interactable without a break; Update resets it to zero whenever
    /// the canvas is not interactable.
    /// </summary>
    float               interactableTimer;

    /// <summary>
    /// Reads the same animator bool that ShowOptions sets to true and HideOptions sets to false.
    /// </summary>
    public bool IsShowing {
        get {
            return Animator.GetBool("Visible");
        }
    }

    /// <summary>
    /// Takes every ColorScheme found in the scene, keeps those with no MetaUnlockable or an
    /// unlocked one, and orders them by sibling index. The label key is the unlockable's Key, or
    /// else "colorscheme_" plus the lowercased name; the value is the Name. For example, a scheme
    /// named "Retro" with no unlockable gives ("colorscheme_retro", "Retro"), and "Retro" is what
    /// OnTheme stores.
    /// </summary>
    private List<KeyValuePair<string, string>> GetThemes() {
        return FindObjectsOfType<ColorScheme>()
            .Select(t => new {t, metaUnlockable = t.GetComponent<MetaUnlockable>() })
            .Where(a => a.metaUnlockable == null || a.metaUnlockable.Unlocked)
            .OrderBy(a => a.t.transform.GetSiblingIndex())
            .Select(a => new KeyValuePair<string, string>(a.metaUnlockable != null ? a.metaUnlockable.Key : "colorscheme_" + a.t.Name.ToLower(), a.t.Name))
            .ToList();
    }
    
    /// <summary>
    /// Nine steps from 0 to 2 in quarters, with 1.0 labelled "default". InitializeStore matches the
    /// stored value exactly, so a stored value not in this list falls back to index 0, "off".
    /// </summary>
    private List<KeyValuePair<string, float>> GetScreenShakes()
    {
        var result = new List<KeyValuePair<string, float>> {
            new KeyValuePair<string, float>("off", 0f),
            new KeyValuePair<string, float>("25%", 0.25f),
            new KeyValuePair<string, float>("50%", 0.5f),
            new KeyValuePair<string, float>("75%", 0.75f),
            new KeyValuePair<string, float>("default", 1.0f),
            new KeyValuePair<string, float>("125%", 1.25f),
            new KeyValuePair<string, float>("150%", 1.5f),
            new KeyValuePair<string, float>("175%", 1.75f),
            new KeyValuePair<string, float>("200%", 2.0f)
        };
        return result;
    }
    
    /// <summary>
    /// Twelve entries: "options_volume_muted" at 0, then "1" to "11" as v/11. So "11" is 1.0, and
    /// "3" is about 0.2727.
    /// </summary>
    private List<KeyValuePair<string, float>> GetVolumes()
    {
        var result = new List<KeyValuePair<string, float>> {
                new KeyValuePair<string, float>("options_volume_muted", 0f)
            };

        for (int v = 1; v <= 11; ++v)
        {
            result.Add(new KeyValuePair<string, float>(v.ToString(), v/11.0f));
        }
        return result;
    }
    
    /// <summary>
    /// Sorts by absolute distance to value and takes the first; OrderBy is stable, so on a tie the
    /// earlier entry wins. For example, 0.3 against the volume list is 0.027 from "3" and 0.064
    /// from "4", so index 3 is returned. An empty list would throw on First.
    /// </summary>
    private int GetClosestIndex(List<KeyValuePair<string, float>> list, float value)
    {
        var first = list.OrderBy(l => Mathf.Abs(l.Value - value)).First();
        return list.IndexOf(first);
    }

    private List<KeyValuePair<string, PerformanceMonitorUILevel>> GetPerformanceMonitorLevels()
    {
        return new List<KeyValuePair<string, PerformanceMonitorUILevel>> {
            new KeyValuePair<string, PerformanceMonitorUILevel>("options_debug_level_nothing", PerformanceMonitorUILevel.Nothing),
            new KeyValuePair<string, PerformanceMonitorUILevel>("options_debug_level_fps", PerformanceMonitorUILevel.FPS),
            new KeyValuePair<string, PerformanceMonitorUILevel>("options_debug_level_fps_history", PerformanceMonitorUILevel.History)
        };
    }

    /// <summary>
    /// Index 0 is labelled "default" and holds width, height and refresh rate 0. Choosing it makes
    /// OnResolution store zeros, and a stored 0x0 at 0 matches it again on the next
    /// InitializeStore.
    /// </summary>
    List<KeyValuePair<string, Resolution>> GetResolutions()
    {
        var nullResolution = new Resolution(){width = 0, height = 0, refreshRate = 0};
        var result = new List<KeyValuePair<string, Resolution>>();
        result.Add(new KeyValuePair<string, Resolution>("default", nullResolution));

        // Sorts descending by width*height+refreshRate, then groups by "WxH". GroupBy keeps groups
        // in the order their first element appears and keeps elements in order. So sizes come out
        // largest first, and within a size the highest refresh rate comes first: 1920x1080 at 144
        // (2073744) leads 1920x1080 at 60 (2073660).
        var resolutions = Screen.resolutions.Reverse()
            .OrderByDescending(r => r.width * r.height + r.refreshRate)
            .GroupBy(r => r.width + "x" + r.height)
            .Select(g => g);
        
        foreach (var g in resolutions)
        {
            // Only the first mode of each size is listed. A stored refresh rate other than that
            // one finds no exact match in InitializeStore and falls back to "default".
            var r = g.First();
            var name = r.width + "x" + r.height;
            result.Add(new KeyValuePair<string, Resolution>(name, r));
        }

        return result;
    }
    
    /// <summary>
    /// Sets each controller binding's Disabled to the inverse of options.EnableController. It needs
    /// both controllerBindings and options from InitializeStore, and it runs after the first
    /// instantiation and on every toggle change.
    /// </summary>
    void UpdateControllerBindings()
    {
        foreach (var binding in controllerBindings)
        {
            binding.Disabled = !options.EnableController;
        }
    }
    
    /// <summary>
    /// These same objects are also placed in the controller group of the tree, so changing Disabled
    /// here acts on the items shown in the menu.
    /// </summary>
    private List<HierarchyActionBinding> controllerBindings;
    
    /// <summary>
    /// Builds data only and creates no UI. It ends with HideOptions, so the menu starts hidden and
    /// Game.Instance.Paused is set to false.
    /// </summary>
    public override void InitializeStore(Options options)
    {
        this.options = options;

        // Each label key is "language_" plus the lowercased language key; the value keeps the
        // original key, which is what OnLanguage stores.
        var languages = Game.Instance.LocalizationManager.Languages.Keys.Select(l => new KeyValuePair<string, string>("language_" + l.ToLower(), l)).ToList();
        var themes = GetThemes();
        var screenShakes = GetScreenShakes();
        var volumes = GetVolumes();
        var effectsVolumes = GetVolumes();
        var musicVolumes = GetVolumes();
        var performanceMonitorLevels = GetPerformanceMonitorLevels();
        var modes = new List<KeyValuePair<string, FullScreenMode>> {
            new KeyValuePair<string, FullScreenMode>("options_full_screen_mode_exclusive", FullScreenMode.ExclusiveFullScreen),
            new KeyValuePair<string, FullScreenMode>("options_full_screen_mode_full_window", FullScreenMode.FullScreenWindow),
            new KeyValuePair<string, FullScreenMode>("options_full_screen_mode_windowed", FullScreenMode.Windowed)
        };
        
        // FindIndex returns -1 when the stored value is absent; Mathf.Max turns that into the
        // first entry.
        var languageIndex = Mathf.Max(0, languages.FindIndex(d => d.Value == options.Language));
        var themeIndex = Mathf.Max(0, themes.FindIndex(d => d.Value == options.ColorScheme));
        var screenShakeIndex = Mathf.Max(0, screenShakes.FindIndex(d => d.Value == options.ScreenShake));
        // Volumes use the nearest entry rather than an exact match, so any stored float selects a
        // valid step.
        var volumeIndex = GetClosestIndex(volumes, options.MasterVolume);
        var effectsVolumeIndex = GetClosestIndex(effectsVolumes, options.SoundVolume);
        var musicVolumeIndex = GetClosestIndex(musicVolumes, options.MusicVolume);
        var modeIndex = modes.FindIndex(d => d.Value == options.FullScreenMode);

        List<KeyValuePair<string, Resolution>> resolutions = GetResolutions();

        // All three fields must match exactly; otherwise the index clamps to 0, the "default"
        // entry.
        var resolutionIndex = Mathf.Max(0, resolutions.FindIndex(d => {
            var r = d.Value;
            return r.width == options.ResolutionWidth && r.height == options.ResolutionHeight && r.refreshRate == options.ResolutionRefreshRate;
            }));

        var keyboardPlayerActions = new List<HierarchyItem>
        {
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.Left, InControl.InputDeviceClass.Keyboard, "player_"),
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.Right, InControl.InputDeviceClass.Keyboard, "player_"),
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.Up, InControl.InputDeviceClass.Keyboard, "player_"),
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.Down, InControl.InputDeviceClass.Keyboard, "player_"),
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.Jump, InControl.InputDeviceClass.Keyboard, "player_"),
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.Attack, InControl.InputDeviceClass.Keyboard, "player_"),
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.Dash, InControl.InputDeviceClass.Keyboard, "player_"),
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.Dive, InControl.InputDeviceClass.Keyboard, "player_"),
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.Ultimate, InControl.InputDeviceClass.Keyboard, "player_"),
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.LookUp, InControl.InputDeviceClass.Keyboard, "player_"),
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.LookDown, InControl.InputDeviceClass.Keyboard, "player_"),
        };
        var keyboardMenuActions = new List<HierarchyItem>
        {
            new HierarchyActionBinding(Game.Instance.Controls.MenuActions.Left, InControl.InputDeviceClass.Keyboard, "menu_"),
            new HierarchyActionBinding(Game.Instance.Controls.MenuActions.Right, InControl.InputDeviceClass.Keyboard, "menu_"),
            new HierarchyActionBinding(Game.Instance.Controls.MenuActions.Up, InControl.InputDeviceClass.Keyboard, "menu_"),
            new HierarchyActionBinding(Game.Instance.Controls.MenuActions.Down, InControl.InputDeviceClass.Keyboard, "menu_"),
            new HierarchyActionBinding(Game.Instance.Controls.MenuActions.Ok, InControl.InputDeviceClass.Keyboard, "menu_"),
            new HierarchyActionBinding(Game.Instance.Controls.MenuActions.Back, InControl.InputDeviceClass.Keyboard, "menu_"),
            new HierarchyActionBinding(Game.Instance.Controls.MenuActions.Pause, InControl.InputDeviceClass.Keyboard, "menu_"),
            new HierarchyActionBinding(Game.Instance.Controls.MenuActions.Highscores, InControl.InputDeviceClass.Keyboard, "menu_"),
        };

        // Only five player actions get a controller binding. The list is kept in a field so
        // UpdateControllerBindings can reach it later.
        controllerBindings = new List<HierarchyActionBinding>
        {
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.Jump, InControl.InputDeviceClass.Controller, "player_"),
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.Attack, InControl.InputDeviceClass.Controller, "player_"),
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.Dash, InControl.InputDeviceClass.Controller, "player_"),
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.Dive, InControl.InputDeviceClass.Controller, "player_"),
            new HierarchyActionBinding(Game.Instance.Controls.PlayerActions.Ultimate, InControl.InputDeviceClass.Controller, "player_"),
        };

        // The enable toggle goes in first and the bindings are appended after it, so the toggle
        // precedes them in the controller group.
        var controllerPlayerActions = new List<HierarchyItem>
        {
            new HierarchyToggle("options_controls_controller_enable", options.EnableController, OnEnableController),
        };
        controllerBindings.ForEach(d => controllerPlayerActions.Add(d));

        // Each multi-choice item gets its list, its starting index and a callback that receives
        // the chosen entry's value. Each of those callbacks and each toggle callback writes to
        // options and saves it.
        root = new HierarchyGroup("options_title", new List<HierarchyItem> {
            new HierarchyButton("options_back", OnBack),
            new HierarchyMulti<string>("options_language", languages, languageIndex, OnLanguage),
            new HierarchyGroup("options_video", new List<HierarchyItem> {
                new HierarchyMulti<FullScreenMode>("options_full_screen_mode", modes, modeIndex, OnFullScreenMode),
                new HierarchyMulti<Resolution>("options_screen_resolution", resolutions, resolutionIndex, OnResolution),
                new HierarchyMulti<string>("options_color_scheme", themes, themeIndex, OnTheme),
                new HierarchyToggle("options_pixel_perfect", options.PixelPerfect, OnPixelPerfect)
            }, false),
            new HierarchyGroup("options_gameplay", new List<HierarchyItem> {
                new HierarchyMulti<float>("options_screen_shake", screenShakes, screenShakeIndex, OnScreenShake),
                new HierarchyToggle("options_campaign_map_free_move", options.CampaignMapFreeMove, OnCampaignMapFreeMove),
                new HierarchyToggle("options_online_leaderboards", options.OnlineLeaderboards, OnOnlineLeaderboards),
                new HierarchyToggle("options_show_tips", options.ShowTips, OnShowTips),
                new HierarchyToggle("options_free_aim", options.FreeAim, OnFreeAim),
                new HierarchyToggle("options_dash_in_aim_direction", options.DashInAimDirection, OnDashInAimDirection)
            }, false),
            new HierarchyGroup("options_audio", new List<HierarchyItem> {
                new HierarchyMulti<float>("options_master_volume", volumes, volumeIndex, OnMasterVolume),
                new HierarchyMulti<float>("options_effects_volume", effectsVolumes, effectsVolumeIndex, OnEffectsVolume),
                new HierarchyMulti<float>("options_music_volume", musicVolumes, musicVolumeIndex, OnMusicVolume)
            }, false),
            new HierarchyGroup("options_controls", new List<HierarchyItem> {
                new HierarchyGroup("options_controls_keyboard", keyboardPlayerActions, false),
                new HierarchyGroup("options_controls_keyboard_menu", keyboardMenuActions, false),
                new HierarchyGroup("options_controls_controller", controllerPlayerActions, false),
                new HierarchyToggle("options_enable_mouse", options.EnableMouse, OnEnableMouse),
                new HierarchyButton("options_controls_reset", OnResetControls, true)
            }, false),
            new HierarchyButton("options_select_slot", OnSelectSlot, true),
            new HierarchyButton("options_clear_save", OnClearSave, true),
            new HierarchyButton("options_exit_to_menu", OnExit)
        }, true);
        
        // Ensures the menu starts closed and the game unpaused once the tree is built.
        HideOptions();
    }

    void OnLanguage(string language)
    {
        Debug.Log(language);

        // The language is stored and saved before the localization manager applies it.
        options.Language = language;
        options.Save();
        Game.Instance.LocalizationManager.SetLanguage(options.Language);
    }

    private void OnTheme(string themeId)
    {
        Debug.Log(themeId);
        options.ColorScheme = themeId;
        options.Save();
    }

    void OnPixelPerfect(bool state)
    {
        options.PixelPerfect = state;
        options.Save();
    }
    
    void OnFullScreenMode(FullScreenMode mode)
    {
        options.FullScreenMode = mode;
        options.Save();
    }

    /// <summary>
    /// Copies all three fields; picking "default" writes zeros for each.
    /// </summary>
    void OnResolution(Resolution resolution)
    {
        options.ResolutionWidth = resolution.width;
        options.ResolutionHeight = resolution.height;
        options.ResolutionRefreshRate = resolution.refreshRate;
        options.Save();
    }
    
    void OnScreenShake(float multiplier) {
        options.ScreenShake = multiplier;
        // Calls CameraShake.Shake with 20 (1 / 0.05) after the new multiplier is stored and before
        // saving.
        CameraShake.Shake(1 / 0.05f);
        options.Save();
    }

    void OnDashAssist(bool isOn)
    {
        options.DashAssist = isOn;
        options.Save();
    }
    
    void OnCampaignMapFreeMove(bool isOn)
    {
        options.CampaignMapFreeMove = isOn;
        options.Save();
    }

    void OnOnlineLeaderboards(bool isOn)
    {
        options.OnlineLeaderboards = isOn;
        options.Save();
    }

    void OnShowTips(bool isOn)
    {
        options.ShowTips = isOn;
        options.Save();
    }
    
    void OnFreeAim(bool isOn)
    {
        options.FreeAim = isOn;
        options.Save();
    }

    void OnDashInAimDirection(bool isOn)
    {
        options.DashInAimDirection = isOn;
        options.Save();
    }
    
    void OnMasterVolume(float volume) {
        options.MasterVolume = volume;
        options.Save();
    }
    
    void OnEffectsVolume(float volume) {
        options.SoundVolume = volume;
        options.Save();
    }
    
    void OnMusicVolume(float volume) {
        options.MusicVolume = volume;
        options.Save();
    }
    
    void OnEnableMouse(bool isOn) {
        options.EnableMouse = isOn;
        options.Save();
    }
    
    void OnDebugFPS(PerformanceMonitorUILevel value)
    {
        FindObjectOfType<PerformanceMonitorUI>().Level = value;
    }

    /// <summary>
    /// Loads the "Save" store, sets both gem counts to 99999 and marks every level grid cell that
    /// has a scene as cleared. It then calls Unlock with AccumulatedGems * 100 and saves.
    /// Game.Instance.Reboot runs only in the save callback, after the save completes.
    /// </summary>
    void OnUnlockAll(HierarchyButton button) {
        Debug.Log("CHEAT");
        
        StoreManager.Load("Save", delegate(Store s, int e)
        {
            var save = s as Save;
            save.AccumulatedGems = 99999;
            save.Gems = 99999;
            
            // The grid is indexed [y, x], with dimension 0 as rows and dimension 1 as columns;
            // null cells and cells without a scene are skipped.
            for (var y = 0; y < Game.Instance.Levels.Grid.GetLength(0); y++) {
                for (var x = 0; x < Game.Instance.Levels.Grid.GetLength(1); x++) {
                    if (Game.Instance.Levels.Grid[y, x] == null || Game.Instance.Levels.Grid[y, x].Scene == null) {
                        continue;
                    }
                    
                    var levelSave = save.GetOrCreateSaveData(Game.Instance.Levels.Grid[y, x].Scene);
                    levelSave.Cleared = true;
                }
            }
            MetaUnlockableManager.Instance.Unlock(save.AccumulatedGems * 100);

            save.Save((s1, e1) => {
                Game.Instance.Reboot();
            });
        });
    }
    
    /// <summary>
    /// A chain of nested callbacks, each step starting only when the previous one reports back.
    /// Options are cleared, reset in StoreManager and saved fresh, then the theme and language are
    /// reapplied. Next the "Save" store is loaded, cleared and reset, every meta unlockable is
    /// locked again, and finally the game reboots.
    /// </summary>
    void OnClearSave(HierarchyButton button) {
        Debug.Log("Begin Clear");
        
        options.Clear((o1, e1) => {
            StoreManager.ResetStoreAfterClear(options.GetName());
            options.Save((o2, e2) => {
                // Runs on the freshly saved options, so the theme comes from their cleared values.
                Game.Instance.ColorReduction.SetThemeFromOptions(options);

                // Language is set to "Auto" before options are passed to SelectLanguage;
                // SetLanguage then applies whatever options.Language holds after that call.
                options.Language = "Auto";
                Game.Instance.LocalizationManager.SelectLanguage(options);
                Game.Instance.LocalizationManager.SetLanguage(options.Language);
                
                StoreManager.Load("Save", delegate(Store s1, int e3) {
                    s1.Clear((s2, e4) => {
                        Debug.Log("Clear Done");
                        StoreManager.ResetStoreAfterClear(s1.GetName());
                        
                        // Null entries in the unlockable list are skipped rather than
                        // dereferenced.
                        MetaUnlockableManager.Instance.MetaUnlockables.ForEach(d => {
                            if (d == null) {
                                return;
                            }
                            d.Unlocked = false;
                        });
                        
                        Game.Instance.Reboot();
                    });
                });
            });
        });
    }

    void OnResetControls(HierarchyButton button) {
        Game.Instance.Controls.ResetControls();
    }
    
    /// <summary>
    /// Bindings are updated before saving, so the menu items reflect the new state as soon as the
    /// toggle changes.
    /// </summary>
    void OnEnableController(bool isOn) {
        options.EnableController = isOn;
        UpdateControllerBindings();
        options.Save();
    }

    void OnSelectSlot(HierarchyButton button)
    {
        Game.Instance.FadeThenLoadScene("Select Slot");
    }
    
    void OnBack(HierarchyButton button)
    {
        HideOptions();
    }
    
    void OnExit(HierarchyButton button) {
        Game.Instance.FadeThenLoadScene("Menu");
    }
    
    /// <summary>
    /// On the first call this runs BeforeInstantiate, builds the UI under RootElement and syncs the
    /// controller bindings. Every call then records the current selection, pauses, shows and
    /// enables the canvas, and selects the default item.
    /// </summary>
    public void ShowOptions()
    {
        if( !hasInstantiated )
        {
            hasInstantiated = true;

            if( BeforeInstantiate != null)
            {
                root = BeforeInstantiate(root);
            }

            root.Instantiate(RootElement, Repository);
            UpdateControllerBindings();
        }

        selectedBeforeOpening = Game.Instance.EventSystem.currentSelectedGameObject;

        Game.Instance.Paused = true;
        Animator.SetBool("Visible", true);
        // RootElement is activated before the Selectable lookup below, because
        // GetComponentInChildren skips inactive objects by default.
        RootElement.gameObject.SetActive(true);
        CanvasGroup.interactable = true;
        CanvasGroup.blocksRaycasts = true;
        // The first Selectable found is cached, so later openings select the same item.
        if( defaultSelected == null ) {
            defaultSelected = RootElement.GetComponentInChildren<Selectable>();
        }
        if (defaultSelected != null) {
            defaultSelected.Select();
        }

        // The layout refresh is deferred to the coroutine rather than done here.
        StartCoroutine(DelayedUpdateLayout());
    }

    /// <summary>
    /// Waits 0.1 seconds, then asks the tree to update its layout.
    /// </summary>
    private IEnumerator DelayedUpdateLayout()
    {
        yield return new WaitForSeconds(0.1f);
        root.UpdateLayout();

    }

    /// <summary>
    /// Undoes ShowOptions in the same order of concerns: the animator flag, the root object, pause,
    /// and canvas interactivity and raycasts.
    /// </summary>
    public void HideOptions()
    {
        Animator.SetBool("Visible", false);
        RootElement.gameObject.SetActive(false);
        Game.Instance.Paused = false;
        CanvasGroup.interactable = false;
        CanvasGroup.blocksRaycasts = false;

        // Restores focus only if ShowOptions captured an object; otherwise the current selection
        // stays.
        if( selectedBeforeOpening != null )
        {
            Game.Instance.EventSystem.SetSelectedGameObject(selectedBeforeOpening);
        }
    }

    void Update() {

        if (CanvasGroup.interactable)
        {
            interactableTimer += Time.deltaTime;
        }
        else
        {
            interactableTimer = 0f;
        }

        // Back counts only after the canvas has been interactable for more than half a second
        // without a break, and only while something is selected.
        if (interactableTimer > 0.5f && Game.Instance.Controls.MenuActions.Back.WasPressed && Game.Instance.EventSystem.currentSelectedGameObject != null)
        {
            var current = Game.Instance.EventSystem.currentSelectedGameObject.GetComponent<Selectable>();
            // If the selected item has a left neighbour, Back moves to it when that neighbour is
            // active and closes the menu when it is not. With no left neighbour, Back does
            // nothing.
            if (current != null && current.navigation.selectOnLeft != null)
            {
                if (current.navigation.selectOnLeft.gameObject.activeSelf)
                {
                    current.navigation.selectOnLeft.Select();
                }
                else
                {
                    HideOptions();
                }
            }
        }
    }

}
