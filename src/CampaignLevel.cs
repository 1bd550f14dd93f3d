/*
 * Runs one campaign level from start to result screen and records the outcome in the player's
 * Save. Start prepares shared game objects, InitializeStore receives the Save, builds the HUD and
 * pause menu and starts the Run coroutine. Run plays the intro, spawns the player, waits for the
 * spawn interpreter to finish, plays the exit, then saves and shows the result. Objective flags
 * (flawless, weapon use, ultimate use) are set by player event listeners during Run and read by
 * UpdateObjectives at the end. PostStats posts kill and objective totals either at the end of Run
 * or, if a scene load comes first, from OnBeforeSceneLoad, but not both.
 */
using Chronos;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using TMPro;

/// <summary>
/// Level controller; the Save handed to InitializeStore is kept in save and is read and written by
/// Run, UpdateObjectives and PostStats.
/// </summary>
public class CampaignLevel : StoreConsumer<Save> {
    public GameObject SystemPrefab;
    public GameObject ObjectPoolsPrefab;
    public GameObject PlayerItemsPrefab;
    public GameObject HUDPrefab;
    public GameObject OptionsPrefab;
    public Timeline Timeline;
    public AudioClip Music;
    public string ColorScheme = "Default";
    public string[] RewardUnlocks;

    public string SceneName => SceneManager.GetActiveScene().name;
    public Vector3 PlayerSpawnPosition = Vector3.zero;
    public float EndOfLevelDelay = 6.0f;

    public Player PlayerPrefab;

    public LevelObject LevelObject;

    private LevelBounds bounds;
    public LevelSpawnInterpreter Interpreter;
    protected Save save;

    private GameObject hud;
    private LevelDisplayUI levelDisplay;
    private CampaignLevelResultUI resultUI;

    private OptionsUI optionsUI;

    /// <summary>
    /// Seconds the options menu has been closed; FixedUpdate uses it to delay reopening.
    /// </summary>
    private float showOptionsTimer;
    private ColorScheme colorScheme;

    protected bool done;

    /// <summary>
    /// Starts true and is cleared by the player's Hurt event; read by CheckObjective for the
    /// Flawless objective.
    /// </summary>
    private bool flawless = true;
    private bool hasUsedWeapon;
    private bool hasUsedUltimate;

    public override void Start() {
        bounds = GetComponent<LevelBounds>();
        // Game.Instance is read on the next line, so the system prefab is spawned first when no
        // instance exists.
        if (Game.Instance == null) {
            Instantiate(SystemPrefab);
        }
        Game.Instance.WorldCanvas = GetComponent<Canvas>();
        Instantiate(ObjectPoolsPrefab);
        Instantiate(PlayerItemsPrefab);
        // Lets stats be posted if another scene loads before Run reaches its end.
        Game.Instance.BeforeSceneLoad += OnBeforeSceneLoad;
        base.Start();
    }

    private void OnBeforeSceneLoad(string scene) {
        // Unsubscribes before posting so PostStats runs once per subscription.
        Game.Instance.BeforeSceneLoad -= OnBeforeSceneLoad;
        PostStats();
    }

    private void FixedUpdate() {
        if (Game.Instance.Controls.MenuActions == null) {
            return;
        }
        MenuActions actions = Game.Instance.Controls.MenuActions;

        // The timer grows only while the menu is not interactable (closed) and resets while it is
        // open, so Pause or Back has no effect until the menu has stayed closed for over 0.125
        // seconds.
        if (optionsUI != null && !optionsUI.CanvasGroup.interactable) {
            showOptionsTimer += Timeline.fixedDeltaTime;
        } else {
            showOptionsTimer = 0;
        }

        if (optionsUI != null && showOptionsTimer > 0.125f) {
            // Back only opens the menu when it came from a keyboard binding; Pause opens it from
            // any device.
            if (actions.Pause.WasPressed || (actions.Back.LastInputType == InControl.BindingSourceType.KeyBindingSource && actions.Back.WasPressed)) {
                optionsUI.ShowOptions();
            }
        }
    }

    private void SetupColors() {
        if (Game.Instance.ColorReduction.Auto) {
            Game.Instance.ColorReduction.SetColors(colorScheme.Colors);
        }
    }

    private void OnDestroy() {
        // Removes the handler Run adds when a matching color scheme is found.
        Game.Instance.ColorReduction.Changed -= SetupColors;
    }

    public override void InitializeStore(Save s) {
        save = s;

        if (HUDPrefab != null) {
            hud = Instantiate(HUDPrefab);
        }

        if (OptionsPrefab != null) {
            optionsUI = Instantiate(OptionsPrefab).GetComponentInChildren<OptionsUI>();
            // Rebuilds the menu tree: the first child (resume) and last child (exit) are taken out
            // of the original root, then placed around new retry, equip and map buttons, with the
            // rest of the original root nested before exit. Resulting order: resume, retry, back
            // to equip, back to map, original root, exit.
            optionsUI.BeforeInstantiate = (root) => {
                root.ForceVisible = false;
                HierarchyItem exitButton = root.Children.Last();
                HierarchyItem resumeButton = root.Children.First();
                root.Children.Remove(exitButton);
                root.Children.Remove(resumeButton);

                ((HierarchyButton)exitButton).Confirm = true;
                resumeButton.LocalizationId = "campaign_level_menu_back";

                string locId = "campaign_level_menu";
                List<HierarchyItem> children = new List<HierarchyItem>();
                children.Add(resumeButton);

                children.Add(new HierarchyButton("arcade_level_menu_retry", (b) => Game.Instance.FadeThenLoadScene(SceneName, "campaign"), true));
                children.Add(new HierarchyButton("campaign_level_menu_back_to_equip", (b) => Game.Instance.FadeThenLoadScene("Equip", ""), true));
                children.Add(new HierarchyButton("campaign_level_menu_back_to_map", (b) => Game.Instance.FadeThenLoadScene("Map", ""), true));

                children.Add(root);
                children.Add(exitButton);

                return new HierarchyGroup(locId, children, true);
            };
        }

        if (hud != null) {
            levelDisplay = hud.GetComponentInChildren<LevelDisplayUI>();
            resultUI = hud.GetComponentInChildren<CampaignLevelResultUI>();
        }
        
        // May be null when the scene has no level entry; later steps then skip level-specific
        // work.
        LevelObject = Game.Instance.Levels.Find(SceneName);

        FindObjectOfType<CameraFollow>().Bounds = bounds.Camera;

        StartCoroutine(Run());
    }

    /// <summary>
    /// Returns whether an objective was met in this run. NoWeapon and NoUltimate also count as met
    /// when nothing is equipped in that slot; Nothing and any other value return false.
    /// </summary>
    private bool CheckObjective(LevelObjective objective) {
        switch (objective) {
            case LevelObjective.Flawless:
                return flawless;
            case LevelObjective.NoWeapon:
                return Player.Instance.AttackAction.Weapon == null || !hasUsedWeapon;
            case LevelObjective.NoUltimate:
                return Player.Instance.UltimateAction.Ultimate == null || !hasUsedUltimate;
            default:
                return false;
        }
    }

    /// <summary>
    /// Timeline of a run: 1 s, show chapter and level name, count a try, spawn the player, 3 s,
    /// enter level, run the interpreter, EndOfLevelDelay, then exit and rewards if the player is
    /// alive, then save and show the result.
    /// </summary>
    public virtual IEnumerator Run() {
        AnalyticsEvent.LevelStart(SceneName);

        // Picks the scene's ColorScheme whose Name equals the ColorScheme string; with none found,
        // colors are left unchanged.
        colorScheme = FindObjectsOfType<ColorScheme>().ToList().Find((d) => d.Name == ColorScheme);
        if (colorScheme != null) {
            Game.Instance.ColorReduction.Changed += SetupColors;
            SetupColors();
        }
        Game.Instance.GameCamera.GetComponent<CameraFollow>().SetTargetPosition(PlayerSpawnPosition);
        Game.Instance.GameClock.paused = false;
        if (Music != null) {
            MusicManager.CrossFade(Music, true);
        }
        // Starts from black so the fade-in is visible.
        CameraFade.BlackOut();
        CameraFade.FadeIn();

        yield return Timeline.WaitForSeconds(1);

        if (LevelObject != null) {
            levelDisplay.Show(Game.Instance.LocalizationManager.GetString("chapter_" + LevelObject.Chapter.ToLower()), Game.Instance.LocalizationManager.GetString(LevelObject.Scene));
        }

        int gems = 0;
        
        // Stays 1 when there is no level entry; otherwise it is the stored try count after this
        // try is added.
        int tries = 1;
        if (LevelObject != null) {
            LevelSaveData data = save.GetOrCreateSaveData(LevelObject.Scene);
            data.Tries++;
            tries = data.Tries;
        }

        Player player = Instantiate(PlayerPrefab, PlayerSpawnPosition, Quaternion.identity, transform);
        // Gems picked up in this run; added to save.Gems only when Run reaches its end.
        player.Currency.UEAddedCurrency.AddListener((amount, ultimate) => gems += amount);
        Game.Instance.CameraFollow.Follow = player.transform;
        player.Health.Hurt += () => {
            flawless = false;
        };

        // Duration starts here, before the 3 second entry wait, so it includes that wait.
        float time = Timeline.time;
        yield return Timeline.WaitForSeconds(3);

        player.UEEnterLevel.Invoke();

        // Weapon and ultimate listeners are attached only after the player enters, and only to the
        // items equipped at that moment.
        if (player.AttackAction.Weapon != null) {
            player.AttackAction.Weapon.Used.AddListener(() => {
                hasUsedWeapon = true;
            });
        }
        if (player.UltimateAction.Ultimate != null) {
            player.UltimateAction.Ultimate.Used.AddListener(() => {
                hasUsedUltimate = true;
            });
        }

        if (Interpreter != null && Interpreter.enabled) {
            yield return Interpreter.Run();
        }
        // Measures until the interpreter finishes, excluding EndOfLevelDelay and the exit
        // sequence.
        float duration = Timeline.time - time;

        yield return Timeline.WaitForSeconds(EndOfLevelDelay);

        // Player.Instance being null at this point is treated as a failed level here and in the
        // result screen.
        if (Player.Instance != null) {
            Player.Instance.AnimatorEffects.SetTrigger("Exit");
            yield return Timeline.WaitForSeconds(1);
            Player.Instance.OnExitLevel();
            yield return Timeline.WaitForSeconds(1);

            if (RewardUnlocks != null) {
                foreach (string item in RewardUnlocks) {
                    MetaUnlockable unlockableItem = MetaUnlockableManager.Instance.Find(item);
                    // Unknown or already unlocked items are skipped with no wait; each new unlock
                    // waits 1 second so they appear one at a time.
                    if (unlockableItem == null || unlockableItem.Unlocked) {
                        continue;
                    }
                    MetaUnlockableManager.Instance.UnlockItem(unlockableItem);
                    yield return Timeline.WaitForSeconds(1.0f);
                }
            }

            UpdateObjectives();
        }
        
        if (Player.Instance != null) {
            AnalyticsEvent.LevelComplete(SceneName);
        } else {
            AnalyticsEvent.LevelFail(SceneName);
        }

        save.Gems += gems;
        // Unsubscribing first keeps the scene-load handler from posting the same kills again.
        Game.Instance.BeforeSceneLoad -= OnBeforeSceneLoad;
        PostStats();
        save.Save((s, e) => {
            hud.GetComponentInChildren<CampaignScoreUI>().gameObject.SetActive(false);
            // Shown after the save completes. The time is rounded to one decimal: 83.46 s becomes
            // 834.6, rounded to 835, shown as 83.5.
            resultUI.Show(Player.Instance == null ? CampaignLevelResult.Failure : CampaignLevelResult.Success,
                LevelObject == null ? "" : Game.Instance.LocalizationManager.GetString("chapter_" + LevelObject.Chapter.ToLower()) + " - " + Game.Instance.LocalizationManager.GetString(LevelObject.Scene),
                Interpreter.CurrentWave.ToString() + "/" + Interpreter.WaveCount, gems.ToString(), save.Gems.ToString(), (Mathf.Round(duration * 10) / 10).ToString(), tries.ToString());
        });

        yield return Timeline.WaitForSeconds(1);
    }

    /// <summary>
    /// Marks the level cleared and sets each objective flag that was met. A notification is shown
    /// only the first time an objective is cleared, since set flags are skipped.
    /// </summary>
    public void UpdateObjectives() {
        if (LevelObject != null) {
            LevelSaveData data = save.GetOrCreateSaveData(LevelObject.Scene);
            data.Cleared = true;
            if (CheckObjective(LevelObject.Objective1) && !data.Objective1Cleared) {
                data.Objective1Cleared = true;
                Game.Instance.Notify(Game.Instance.LocalizationManager.GetString("objective_" + LevelObject.Objective1.ToString() + "_description"), Game.Instance.Icons.Objective1);
            }
            if (CheckObjective(LevelObject.Objective2) && !data.Objective2Cleared) {
                data.Objective2Cleared = true;
                Game.Instance.Notify(Game.Instance.LocalizationManager.GetString("objective_" + LevelObject.Objective2.ToString() + "_description"), Game.Instance.Icons.Objective2);
            }
            if (CheckObjective(LevelObject.Objective3) && !data.Objective3Cleared) {
                data.Objective3Cleared = true;
                Game.Instance.Notify(Game.Instance.LocalizationManager.GetString("objective_" + LevelObject.Objective3.ToString() + "_description"), Game.Instance.Icons.Objective3);
            }
        }
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(PlayerSpawnPosition, 0.25f);
    }

    public void PostStats() {
        if (Interpreter == null) {
            return;
        }
        // Adds this run's kills to the lifetime totals, then posts both the run counts and the
        // accumulated totals.
        save.AccumulatedKills += Interpreter.EnemiesKilled;
        save.AccumulatedKillsStomp += Interpreter.EnemiesKilledStomp;
        Game.Instance.Platform.PostStat("stat_total_kills", Interpreter.EnemiesKilled);
        Game.Instance.Platform.PostStat("stat_stomp_kills", Interpreter.EnemiesKilledStomp);
        Game.Instance.Platform.PostStat("stat_total_kills_client", save.AccumulatedKills);
        Game.Instance.Platform.PostStat("stat_stomp_kills_client", save.AccumulatedKillsStomp);

        // Counts cleared objectives by objective type over all Level and Boss entries in the grid.
        // A level clearing Flawless in slots 1 and 3 adds 2 to Flawless. Nothing is counted but
        // never posted.
        Dictionary<LevelObjective, int> clearCount = new Dictionary<LevelObjective, int> {
            { LevelObjective.Nothing, 0 },
            { LevelObjective.Flawless, 0 },
            { LevelObjective.NoUltimate, 0 },
            { LevelObjective.NoWeapon, 0 }
        };
        for (int i = 0; i < Game.Instance.Levels.Grid.GetLength(0); i++) {
            for (int j = 0; j < Game.Instance.Levels.Grid.GetLength(1); j++) {
                LevelObject currentLevel = Game.Instance.Levels.Grid[i, j];
                if (currentLevel != null) {
                    if (currentLevel.Type == LevelObjectType.Level || currentLevel.Type == LevelObjectType.Boss) {
                        if (save.GetOrCreateSaveData(currentLevel.Scene).Objective1Cleared) {
                            clearCount[currentLevel.Objective1] = clearCount[currentLevel.Objective1] + 1;
                        }
                        if (save.GetOrCreateSaveData(currentLevel.Scene).Objective2Cleared) {
                            clearCount[currentLevel.Objective2] = clearCount[currentLevel.Objective2] + 1;
                        }
                        if (save.GetOrCreateSaveData(currentLevel.Scene).Objective3Cleared) {
                            clearCount[currentLevel.Objective3] = clearCount[currentLevel.Objective3] + 1;
                        }
                    }
                }
            }
        }
        // Only nonzero counts are posted.
        if (clearCount[LevelObjective.Flawless] > 0) {
            Game.Instance.Platform.PostStat("stat_level_flawless", clearCount[LevelObjective.Flawless]);
        }
        if (clearCount[LevelObjective.NoUltimate] > 0) {
            Game.Instance.Platform.PostStat("stat_level_no_ultimate", clearCount[LevelObjective.NoUltimate]);
        }
        if (clearCount[LevelObjective.NoWeapon] > 0) {
            Game.Instance.Platform.PostStat("stat_level_no_weapon", clearCount[LevelObjective.NoWeapon]);
        }
    }
}
