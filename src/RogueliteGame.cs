/*
 * Runs one arcade run from a loaded save to the player's death. InitializeStore copies the save's
 * difficulty into loop and calls Begin. Begin hides every level, blacks out the camera and starts
 * GameLoop once the Options store has loaded. GameLoop activates and plays Levels in order,
 * seeding each level from one XRandom. After each clear it turns the gems gathered into
 * experience, then tears the level down and moves on, wrapping to index 0 and raising loop after
 * the last level. Levels report kills through IKillStatCollector, and PostStats adds them to the
 * save once, on death or before the next scene load, whichever comes first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using Chronos;
using UnityEngine.Networking;
using UnityEngine.Analytics;
using UnityEngine.Assertions;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;

public class RogueliteGame : StoreConsumer<Save>, IKillStatCollector
{
    /// <summary>
    /// When RandomizeSeed is on, Begin overwrites this with UnityEngine.Random.Range(0, 99999),
    /// which can be 0 to 99998, so the Inspector range only applies when randomizing is off.
    /// </summary>
    [Range(0, 100)]
    public int Seed;
    public bool RandomizeSeed = true;
    public List<RogueliteLevel> Levels;
    public Player Player;
    public Timeline Timeline;

    public LevelUpUI LevelUpUI;

    public DeathScreenUI DeathScreenUI;
	
	public OptionsUI OptionsUI;
	
	public RogueliteLevelUnityEvent UEStartLevel;
	public RogueliteLevelUnityEvent UEEndLevel;

    /// <summary>
    /// Index of the first level played; it must be below Levels.Count, because CurrentLevel indexes
    /// Levels directly.
    /// </summary>
    public int StartIndex;

    /// <summary>
    /// Counted through IncreaseKills during the run and added to the save totals in PostStats; not
    /// serialized.
    /// </summary>
    [NonSerialized]
    public int EnemiesKilled;
    [NonSerialized]
    public int EnemiesKilledStomp;

    [Header("Experience")]
    public Animator ExperienceAnimator;
    public CanvasGroup ExperienceCanvasGroup;
    public Slider ExperienceSlider;
    public TextMeshProUGUI ExperienceTitleText;
    public TextMeshProUGUI ExperienceProgressText;

    public RogueliteLevel CurrentLevel { get { return Levels[levelIndex]; } }
    /// <summary>
    /// Starts at save.Difficulty and goes up by one each time the level list wraps; it is passed to
    /// every level's Activate.
    /// </summary>
    public int Loop { get { return loop; } }

    private Save save;
    private int loop;
    private int levelIndex;
    private OptionsUI optionsUI;
    /// <summary>
    /// Turned on while a level is being played and on the death screen, and off between levels;
    /// FixedUpdate ignores pause input while it is off.
    /// </summary>
    private bool canPause;
    /// <summary>
    /// Time since the options menu last stopped being interactable. FixedUpdate requires more than
    /// 0.125 s, so a press in the frame the menu closes cannot reopen it at once.
    /// </summary>
    private float showOptionsTimer;
    /// <summary>
    /// Total currency gained this run; it is the score shown on the death screen and compared with
    /// the highscore.
    /// </summary>
    private int gems;

    private void Awake()
    {
		Game.Instance.WorldCanvas = GetComponent<Canvas>();
		optionsUI = Instantiate(OptionsUI);
		// Rebuilds the pause menu: back first, then retry and character select, then the original
		// root, with exit moved last and needing confirmation.
		optionsUI.BeforeInstantiate = (root) =>
		{
			root.ForceVisible = false;
			
			var exit = root.Children.Last();
			var back = root.Children.First();
			root.Children.Remove(exit);
			root.Children.Remove(back);
			((HierarchyButton)exit).Confirm = true;
			back.LocalizationId = "campaign_level_menu_back";

			var locId = "arcade_level_menu";
			var items = new List<HierarchyItem> {
				back,
				new HierarchyButton("arcade_level_menu_retry", (b) => Game.Instance.FadeThenLoadScene("Roguelite", "arcade"), true),
				new HierarchyButton("arcade_level_menu_character_select", (b) => Game.Instance.FadeThenLoadScene("Character Selection", ""), true),
				root,
				exit
			};

			return new HierarchyGroup(locId, items, true);
		};
		
		Game.Instance.BeforeSceneLoad += OnBeforeSceneLoad;
	}
	
	/// <summary>
	/// Removes itself first, so a second scene load in the same scene cannot post the stats again.
	/// </summary>
	private void OnBeforeSceneLoad(string scene)
	{
		Game.Instance.BeforeSceneLoad -= OnBeforeSceneLoad;
		PostStats();
	}

    public override void InitializeStore(Save save)
    {
        this.save = save;
        loop = save.Difficulty;
        Begin(save);
    }

    private void Begin(Save save)
    {
        if (RandomizeSeed) Seed = UnityEngine.Random.Range(0, 99999);

        foreach (var level in Levels) level.gameObject.SetActive(false);

        CameraFade.BlackOut();
        levelIndex = StartIndex;

        MetaUnlockableManager.Instance.Populate();
        // The error code from the load is ignored; the Options object is only used later for the
        // online leaderboard prompt on death.
        StoreManager.Load("Options", (Store options, int e) => StartCoroutine(GameLoop(save, options as Options)));
    }

    private void FixedUpdate()
    {
        var actions = Game.Instance.Controls.MenuActions;

        if (!optionsUI.CanvasGroup.interactable)
        {
			showOptionsTimer += Timeline.fixedDeltaTime;
        }
        else
        {
			showOptionsTimer = 0f;
        }

        // Back opens the menu only when its last input came from the keyboard, while Pause works
        // from any device.
        if (canPause && showOptionsTimer > 0.125f)
        if (actions.Pause.WasPressed || (actions.Back.LastInputType == InControl.BindingSourceType.KeyBindingSource && actions.Back.WasPressed))
        {
            optionsUI.ShowOptions();
        }
    }

    /// <summary>
    /// Returns the real time elapsed since the given time, in seconds, and logs it with the
    /// message.
    /// </summary>
    private float DebugTimeSince(string message, float time)
    {
		var s = Time.realtimeSinceStartup - time;
        Debug.Log(message + " (" + s + "s)");
		return s;
    }

    private IEnumerator GameLoop(Save save, Options options)
    {
        // This single generator supplies every level seed and every LevelUpUI seed. The sequence
        // for a given Seed therefore also depends on how many level-ups happen between levels.
        var random = new XRandom(Seed);

        Debug.Log("Starting game with seed: " + Seed);
		
		var gameStart = Time.realtimeSinceStartup;
		// Gems gained since the last experience conversion; the drain loop after a level counts it
		// down to zero.
		var experienceGems = 0;
		
		Player.Currency.UEAddedCurrency.AddListener((amount, ultimate) =>
		{
			gems += amount;
			experienceGems += amount;
			save.AccumulatedGems += amount;
		});
        while (true)
        {
			var levelStart = Time.realtimeSinceStartup;
			
            CurrentLevel.gameObject.SetActive(true);
			
            yield return CurrentLevel.Activate(random.Int(), loop, this);
            CameraFade.FadeIn();

            AnalyticsEvent.LevelStart("Roguelite " + levelIndex);
        	UEStartLevel.Invoke(CurrentLevel);
			
			Player.OnEnterLevel();

            Game.Instance.Paused = false;
            canPause = true;
            yield return CurrentLevel.PlayLevel();
			
			DebugTimeSince(CurrentLevel.AreaText + " " + CurrentLevel.LevelText + " cleared in ", levelStart);
			
            Debug.Log("Level finished");

            canPause = false;

			if (Player != null)
            yield return Timeline.WaitForSeconds(2.0f);

            if (Player != null)
                Player.AnimatorEffects.SetTrigger("Exit");

            // Death is detected through the static Player.Instance being gone once PlayLevel
            // returns, not through the Player field.
            if (Player.Instance == null)
            {
                Debug.Log("Player Died");

                // POST DATA
                var duration = DebugTimeSince("Game Length", gameStart);
                AnalyticsEvent.GameOver(0, "Roguelite" + levelIndex, new Dictionary<string, object>()
                {
                    {"score", gems},
                    {"duration", duration},
                    {"character", save.SelectedCharacter}
                    });

                canPause = true;

                DeathScreenUI.gameObject.SetActive(true);
                yield return new WaitForEndOfFrame();
                // Runs one frame after the death screen is enabled.
                FindObjectOfType<BackgroundTextUI>().gameObject.SetActive(false);
                DeathScreenUI.ShowUI(CurrentLevel.AreaText, CurrentLevel.LevelText, "character_" + save.SelectedCharacter.Replace(" ", "_").ToLower(), "Arcade " + save.SelectedCharacter, loop,
                    gems, save.AccumulatedGems, duration, 0, true);

                // The save is written only when the highscore is beaten. A new highscore above
                // 26161 also unlocks the achievement.
                if (gems > save.ArcadeHighscore)
                {
                    save.ArcadeHighscore = gems;

                    if (save.ArcadeHighscore > 26161)
                    {
                        Game.Instance.Platform.UnlockAchievement("beat_the_dev");
                    }
                    
                    save.Save();
                }

				// Unsubscribing first means the scene load that follows the death screen will not
				// call PostStats a second time.
				Game.Instance.BeforeSceneLoad -= OnBeforeSceneLoad;
				PostStats();
				
                DeathScreenUI.ConfirmOnlineLeaderboards(save, options, gems);

                break;
            }

            yield return Timeline.WaitForSeconds(1f);

            AnalyticsEvent.LevelComplete("Roguelite" + levelIndex);

            Player.OnExitLevel();
            Player.Rigidbody2D.velocity = Vector2.zero;

			UEEndLevel.Invoke(CurrentLevel);
            Game.Instance.Paused = true;
            Player.UltimatePower.Value = 0f;
			
			// Thresholds[Level] is the target for the next level, so the last index counts as max
			// level. With 5 thresholds, Level 4 is the maximum.
			var atMaxLevel = Player.Experience.Level == Player.Experience.Thresholds.Length - 1;
            ExperienceAnimator.SetBool("Visible", true);
			ExperienceProgressText.text = atMaxLevel ? "" : experienceGems.ToString();
			
			yield return new WaitForSeconds(0.5f);
			
			if (!atMaxLevel)
			{
            while (experienceGems > 0)
            {
				yield return new WaitForEndOfFrame();
								
				var level = Player.Experience.Level;
					
				var nextThreshold = Player.Experience.Thresholds[Player.Experience.Level];
				
				var remainingNextThreshold = nextThreshold - Player.Experience.Value;
				
				// Experience is fed in steps of a twentieth of what remains to the next level,
				// clamped to 10–100 and capped by the gems left. For example, 800 remaining gives
				// 40, 5000 gives 100 and 100 gives 10; with only 25 gems left, the step is 25.
				var amount = Mathf.Min(experienceGems, Mathf.FloorToInt(Mathf.Clamp(remainingNextThreshold / 20f, 10, 100)));
				
				experienceGems -= amount;
				
				ExperienceProgressText.text = experienceGems.ToString();
				ExperienceTitleText.text = Mathf.RoundToInt(Player.Experience.Value).ToString() + " / " + nextThreshold.ToString();
				
				// Computed before the experience is added, so the slider shows the value from
				// before this step.
				var progress = Player.Experience.Value / nextThreshold;
				
				Player.Experience.DoAddExperience(amount, silent: true);
				
				ExperienceSlider.value = progress;
				
				// A change in level means this step crossed a threshold. The bar is hidden and
				// LevelUpUI runs with the next value from the run's random before the drain
				// resumes.
				if (Player.Experience.Level != level)
				{
					ExperienceTitleText.text = Game.Instance.LocalizationManager.GetString("arcade_level_up");
					ExperienceSlider.value = 1;
					
					Debug.Log("Level Up: " + experienceGems);
					
					ExperienceAnimator.SetTrigger("Level Up");
					
					yield return new WaitForSeconds(1f);
					
					ExperienceAnimator.SetBool("Visible", false);
					
					yield return new WaitForSeconds(0.5f);
					
					LevelUpUI.gameObject.SetActive(true);
					
					yield return new WaitForEndOfFrame();
					
					yield return LevelUpUI.ShowUI(random.Int());
					
					yield return new WaitForSeconds(0.5f);
				}
				
				// Checked again after each step, because a level-up may have reached the last
				// threshold; the drain then stops even if gems remain.
				atMaxLevel = Player.Experience.Level == Player.Experience.Thresholds.Length - 1;
				
				if (atMaxLevel)
				{
					break;
				}
				else
				{
					ExperienceAnimator.SetBool("Visible", true);
					
					ExperienceTitleText.text = Mathf.RoundToInt(remainingNextThreshold).ToString() + " " + Game.Instance.LocalizationManager.GetString("arcade_level_up_left");
				}
            }
			
			yield return new WaitForSeconds(1f);
			}
			
			if (atMaxLevel)
			{
				ExperienceTitleText.text = "Max level";
				ExperienceSlider.value = 1;
				ExperienceAnimator.SetBool("Visible", true);
				yield return new WaitForSeconds(1f);
			}

            ExperienceAnimator.SetBool("Visible", false);
            CameraFade.FadeOut();

            // Pooled objects and leftover pickups are cleared while the screen is faded out, so
            // none of them appear in the next level.
            ObjectPoolManager.DespawnAll();
			
			foreach (var ep in FindObjectsOfType<EquippablePickup>())
			Destroy(ep.gameObject);

            if (CurrentLevel != null)
            {
                CurrentLevel.Deactivate();
            }

            yield return new WaitForSeconds(1f);


            LevelUpUI.gameObject.SetActive(false);

            levelIndex++;

            // Example: with 3 levels, index 2 becomes 3, which equals Count, so it goes back to 0
            // and loop rises by one.
            if (levelIndex == Levels.Count)
            {
                levelIndex = 0;
                loop += 1;
            }
			
			GC.Collect();
        }

        yield return null;
    }
	
	/// <summary>
	/// The kill counters are not cleared here, so calling this twice would add them twice; both
	/// callers remove OnBeforeSceneLoad before calling it. The save is not written here.
	/// </summary>
	void PostStats()
	{
		save.AccumulatedKills += EnemiesKilled;
		save.AccumulatedKillsStomp += EnemiesKilledStomp;
		
		Game.Instance.Platform.PostStat("stat_total_kills", EnemiesKilled);
		Game.Instance.Platform.PostStat("stat_stomp_kills", EnemiesKilledStomp);
		Game.Instance.Platform.PostStat("stat_total_kills_client", save.AccumulatedKills);
		Game.Instance.Platform.PostStat("stat_stomp_kills_client", save.AccumulatedKillsStomp);
		Game.Instance.Platform.PostStat("stat_best_arcade_score", save.ArcadeHighscore);
		Game.Instance.Platform.PostStat("stat_accumulated_arcade_score", save.AccumulatedGems);
	}

    /// <summary>
    /// Called by the current level through IKillStatCollector for each enemy death it observes.
    /// </summary>
    public void IncreaseKills()
    {
        EnemiesKilled++;
    }

    public void IncreaseStompKills()
    {
        EnemiesKilledStomp++;
    }
}
