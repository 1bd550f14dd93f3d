/*
 * Runs one endless-mode level from setup to the result screen. Start makes sure the game system
 * exists, spawns player items and hooks scene loads; once the save store is delivered,
 * InitializeStore builds the HUD and options menu and starts the Run coroutine. Run activates the
 * endless level with a random seed, spawns the player, tallies collected gems and waits for
 * PlayLevel to finish. It then credits the gems, posts kill stats, saves, shows results and offers
 * leaderboard submission. Kill counters arrive through IKillStatCollector and are posted by Run,
 * or by OnBeforeSceneLoad if the scene is left first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Chronos;
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class EndlessLevel : StoreConsumer<Save>, IKillStatCollector
{
	/// <summary>
	/// Replaced by a random value at the start of Run, so the value set here is not the one used.
	/// </summary>
	public int Seed = 1337;
	public string ColorScheme = "Default";
	public GameObject SystemPrefab;
	public GameObject PlayerItemsPrefab;
	public GameObject HUDPrefab;
	public GameObject OptionsPrefab;
	public Timeline Timeline;
	public AudioClip Music;
	public RogueliteLevelEndless LevelEndless;
	public Vector3 PlayerSpawnPosition = Vector3.zero;
	public float EndOfLevelDelay = 6f;
	public Player PlayerPrefab;
	public LevelObject LevelObject;
	public string SceneName
	{
		get
		{
			return SceneManager.GetActiveScene().name;
		}
	}
	[NonSerialized]
	public int EnemiesKilled;
	[NonSerialized]
	public int EnemiesKilledStomp;
	private bool flawless = true;
	private LevelBounds bounds;
	protected Save save;
	private GameObject hud;
	private LevelDisplayUI levelDisplay;
	private CampaignLevelResultUI resultUI;
	private OptionsUI optionsUI;
	private LeaderboardUI leaderboardUI;
	private ColorScheme colorScheme;
	/// <summary>
	/// Timeline seconds the options menu has spent non-interactable; pause input is ignored until
	/// this passes 0.125.
	/// </summary>
	private float showOptionsTimer;
	protected bool done;

	private void SetupColors()
	{
		// Colors are pushed only in automatic color-reduction mode; the Changed subscription made
		// in Run reapplies them whenever that setting changes.
		if (Game.Instance.ColorReduction.Auto)
		{
			Game.Instance.ColorReduction.SetColors(colorScheme.Colors);
		}
	}

	private void OnDestroy()
	{
		// Detaches the handler added in Run so the color setting no longer calls into a destroyed
		// level.
		Game.Instance.ColorReduction.Changed -= SetupColors;
	}

	public override void Start()
	{
		bounds = LevelEndless.Bounds;
		// The next line relies on instantiating SystemPrefab to provide Game.Instance.
		if (Game.Instance == null)
		{
			Instantiate(SystemPrefab);
		}
		Game.Instance.WorldCanvas = GetComponent<Canvas>();
		Instantiate(PlayerItemsPrefab);
		// Leaving the scene before Run finishes still posts the kill stats through this handler,
		// which removes itself when it fires.
		Game.Instance.BeforeSceneLoad += OnBeforeSceneLoad;
		base.Start();
	}

	private void OnBeforeSceneLoad(string scene)
	{
		Game.Instance.BeforeSceneLoad -= OnBeforeSceneLoad;
		PostStats();
	}

	private void FixedUpdate()
	{
		MenuActions actions = Game.Instance.Controls.MenuActions;
		if (actions == null)
		{
			return;
		}

		// The timer grows only while the menu exists but is not interactable; any other state
		// resets it. With a fixed step of 0.02, seven steps (0.14) must pass, so a press arriving
		// right after the menu closes is ignored.
		if (optionsUI != null && !optionsUI.CanvasGroup.interactable)
		{
			showOptionsTimer += Timeline.fixedDeltaTime;
		}
		else
		{
			showOptionsTimer = 0f;
		}
		if (optionsUI != null && showOptionsTimer > 0.125f)
		{
			if (actions.Pause.WasPressed ||
			    (actions.Back.LastInputType == BindingSourceType.KeyBindingSource && actions.Back.WasPressed))
			{
				optionsUI.ShowOptions();
			}
		}
	}
	
	public override void InitializeStore(Save s)
	{
		save = s;
		if (HUDPrefab != null)
		{
			hud = Instantiate(HUDPrefab);
		}

		if (OptionsPrefab != null)
		{
			optionsUI = Instantiate(OptionsPrefab).GetComponentInChildren<OptionsUI>();
			// Rebuilds the options menu: the first root child becomes the back item and the last
			// the exit item, with equip and map buttons and the remaining root nested between
			// them.
			optionsUI.BeforeInstantiate = root =>
			{
				root.ForceVisible = false;
				var exitItem = root.Children.Last();
				var backItem = root.Children.First();
				root.Children.Remove(exitItem);
				root.Children.Remove(backItem);
				backItem.LocalizationId = "campaign_level_menu_back";
				return new HierarchyGroup("campaign_level_menu", new List<HierarchyItem>
				{
					backItem,
					new HierarchyButton("campaign_level_menu_back_to_equip", b =>
					{
						Game.Instance.FadeThenLoadScene("Equip");
					}),
					new HierarchyButton("campaign_level_menu_back_to_map", b =>
					{
						Game.Instance.FadeThenLoadScene("Map");
					}),
					root,
					exitItem
				});
			};
		}

		if (hud != null)
		{
			levelDisplay = hud.GetComponentInChildren<LevelDisplayUI>();
			resultUI = hud.GetComponentInChildren<CampaignLevelResultUI>();
			leaderboardUI = hud.GetComponentInChildren<LeaderboardUI>();
			// The leaderboard is keyed by scene name, the same key SubmitScore uses.
			leaderboardUI.LeaderboardName = SceneManager.GetActiveScene().name;
		}
		// Null when the scene is not in the level list; Run then skips the title display and try
		// counting.
		LevelObject = Game.Instance.Levels.Find(SceneName);
		StartCoroutine(Run());
	}

	public virtual IEnumerator Run()
	{
		AnalyticsEvent.LevelStart(SceneName);
		colorScheme = FindObjectsOfType<ColorScheme>().ToList().Find(d => d.Name == ColorScheme);
		if (colorScheme != null)
		{
			Game.Instance.ColorReduction.Changed += SetupColors;
			SetupColors();
		}
		
		Game.Instance.GameCamera.GetComponent<CameraFollow>().SetTargetPosition(PlayerSpawnPosition);
		Game.Instance.GameClock.paused = false;
		if (Music != null)
		{
			MusicManager.CrossFade(Music);
		}
		// Integer Range excludes the upper bound, so seeds fall in 0 to 99998.
		Seed = UnityEngine.Random.Range(0, 99999);
		yield return LevelEndless.Activate(Seed, 0, this);
		CameraFade.BlackOut();
		CameraFade.FadeIn();
		yield return Timeline.WaitForSeconds(1f);
		if (LevelObject != null)
		{
			levelDisplay.Show(Game.Instance.LocalizationManager.GetString("chapter_" + LevelObject.Chapter.ToLower()), Game.Instance.LocalizationManager.GetString(LevelObject.Scene));
		}
		// The listener below captures this local, so gems picked up during PlayLevel are visible
		// when the run is credited and shown.
		int gems = 0;
		int tries = 1;
		if (LevelObject != null)
		{
			LevelSaveData saveData = save.GetOrCreateSaveData(LevelObject.Scene);
			// Counted at the start, so a failed run still adds a try; it is stored by the save
			// after the level.
			saveData.Tries++;
			tries = saveData.Tries;
		}
		Player player = Instantiate(PlayerPrefab, PlayerSpawnPosition, Quaternion.identity, transform);
		player.Currency.UEAddedCurrency.AddListener((amount, ultimate) => { gems += amount; });
		Game.Instance.CameraFollow.Follow = player.transform;
		float time = Timeline.time;
		player.UEEnterLevel.Invoke();
		yield return LevelEndless.PlayLevel();
		// Covers only PlayLevel, not the end delay or the exit animation.
		var duration = Timeline.time - time;
		yield return Timeline.WaitForSeconds(EndOfLevelDelay);
		if (Player.Instance != null)
		{
			Player.Instance.AnimatorEffects.SetTrigger("Exit");
			yield return Timeline.WaitForSeconds(1f);
			Player.Instance.OnExitLevel();
		}
		// Checked again after OnExitLevel: the run counts as complete only if a player instance
		// still exists here.
		if (Player.Instance != null)
		{
			AnalyticsEvent.LevelComplete(SceneName);
		}
		else
		{
			AnalyticsEvent.LevelFail(SceneName);
		}
		// Collected gems are credited whether the level was completed or failed.
		save.Gems += gems;
		// Unsubscribing first keeps the later scene load from posting the same stats again.
		Game.Instance.BeforeSceneLoad -= OnBeforeSceneLoad;
		PostStats();
		save.Save((s, e) =>
		{
			// Runs after the save finishes, so the result screen shows the updated gem total.
			hud.GetComponentInChildren<CampaignScoreUI>().gameObject.SetActive(false);
			resultUI.Show
				(
					CampaignLevelResult.Endless,
					LevelObject == null ? "" : Game.Instance.LocalizationManager.GetString("chapter_" + LevelObject.Chapter.ToLower()) + " - " + Game.Instance.LocalizationManager.GetString(LevelObject.Scene),
					LevelEndless.Wave.ToString(),
					gems.ToString(),
					save.Gems.ToString(),
					(Mathf.Round(duration * 10) / 10).ToString(),
					tries.ToString()
				);
			StoreManager.Load("Options", (o, e2) =>
			{
				ConfirmOnlineLeaderboards(save, o as Options, gems);
			});
		});
		yield return Timeline.WaitForSeconds(1f);
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawSphere(PlayerSpawnPosition, 0.25f);
	}

	public void ConfirmOnlineLeaderboards(Save save, Options options, int gems)
	{
		// Listeners are cleared first so repeated calls don't stack submit handlers on the button.
		leaderboardUI.Hide();
		resultUI.SubmitButton.onClick.RemoveAllListeners();
		resultUI.SubmitButton.onClick.AddListener(() =>
		{
			// Pressing submit opts in, raises the stored highscore to at least this run's gems and
			// submits that highscore, while the opted-in path below submits this run's gems
			// directly. Example: stored 40, run 25 gives 40 from the button and 25 automatically.
			options.OnlineLeaderboards = true;
			options.Save();
			var saveData = save.GetOrCreateSaveData(SceneManager.GetActiveScene().name);
			saveData.Highscore = Mathf.Max(saveData.Highscore, gems);
			SubmitScore(save, saveData.Highscore);
		});
		if (options.OnlineLeaderboards)
		{
			SubmitScore(save, gems);
		}
		else
		{
			resultUI.SubmitButton.gameObject.SetActive(true);
			resultUI.SubmitButton.Select();
		}
	}

	public void SubmitScore(Save save, int gems)
	{
		string leaderboardName = SceneManager.GetActiveScene().name;
		var leaderboard = Instantiate(Game.Instance.Platform.Leaderboard);
		resultUI.SubmitButton.gameObject.SetActive(false);
		leaderboardUI.Show(false);
		leaderboard.Initialize(leaderboardName, b =>
		{
			leaderboard.SubmitScore(gems, r =>
			{
				// A result of -1 is the failure case: the submit button comes back for another
				// attempt and the leaderboard panel is hidden.
				if (r == -1)
				{
					resultUI.SubmitButton.gameObject.SetActive(true);
					resultUI.SubmitButton.Select();
					Game.Instance.Notify(Game.Instance.LocalizationManager.GetString("arcade_death_submit_score_failed"), Game.Instance.Icons.Error);
					leaderboardUI.Hide();
				}
				else
				{
					resultUI.RetryButton.Select();
					leaderboard.GetHighscore((rank, score) =>
					{
						// On success the local highscore is overwritten with the score the
						// leaderboard reports, then saved.
						save.GetOrCreateSaveData(leaderboardName).Highscore = score;
						save.Save();
					});
					leaderboardUI.Show(true, false);
				}
			});
		});
	}

	public void IncreaseKills()
	{
		EnemiesKilled++;
	}

	public void IncreaseStompKills()
	{
		EnemiesKilledStomp++;
	}

	public void PostStats()
	{
		// Posts this level's counts; the counters are not reset here.
		Game.Instance.Platform.PostStat("stat_total_kills", EnemiesKilled);
		Game.Instance.Platform.PostStat("stat_stomp_kills", EnemiesKilledStomp);
	}
}
