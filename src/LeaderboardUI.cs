/*
 * Leaderboard panel fed by the save store. InitializeStore clones the platform leaderboard, forces
 * global mode when friends are unsupported, and starts asynchronous initialization that marks the
 * board ready and refreshes after each score submission, then hides the panel. Show activates it
 * and either refreshes or shows a loading or submitting message. Refresh asks for friends or
 * global entries, and the result callback rebuilds the entry rows or shows an error. While shown,
 * the highscores menu action switches between global and friends, throttled by the leaderboard.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardUI : StoreConsumer<Save> {
	public RectTransform Entries;
	public LeaderboardEntryUI EntryPrefab;
	public TextMeshProUGUI Loading;
	public TextMeshProUGUI Submitting;
	public TextMeshProUGUI TitleText;
	public string LeaderboardName;
	public CanvasGroup EntriesCanvasGroup;

	public Animator Animator;

	public bool IsInitialized = false;

	private Leaderboard leaderboard;
	/// <summary>
	/// Returns null until the asynchronous initialize callback reports success, so checks through
	/// this property treat the board as unavailable until then; the private field is used directly
	/// elsewhere.
	/// </summary>
	public Leaderboard Leaderboard {
		get {
			if (!IsInitialized) {
				return null;
			}
			return leaderboard;
		}
	}
	private Save save;
	private bool isShowing = false;
	private bool isLoading = false;
	private float lastRefresh = 0;

	public override void InitializeStore(Save save) {
		this.save = save;
		leaderboard = Instantiate(Game.Instance.Platform.Leaderboard);
		UpdateTitleText();

		if (!this.leaderboard.SupportsFriends) {
			save.ArcadeLeaderboardMode = ArcadeLeaderboardMode.Global;
		}

		this.leaderboard.Initialize(LeaderboardName, delegate (bool s) {
			if (s) {
				IsInitialized = true;

				leaderboard.ScoreSubmitted += (rank) => {
					Refresh();
				};
			} else {
				Debug.Log("Failed to initialize leaderboard: " + LeaderboardName);
			}
		});

		gameObject.SetActive(false);
	}

	public void SetLeaderboard(Leaderboard leaderboard) {
		this.leaderboard = leaderboard;
	}

	private void FixedUpdate() {
		if (leaderboard == null) {
			return;
		}

		// Moves alpha 3 × fixedDeltaTime of the remaining gap per step, e.g. 6% at 0.02-second
		// steps, toward 0 while loading and 1 otherwise.
		EntriesCanvasGroup.alpha = Mathf.Lerp(EntriesCanvasGroup.alpha, isLoading ? 0 : 1, Time.fixedDeltaTime * 3);

		// The mode only switches when at least Throttle seconds of real time have passed since the
		// last refresh and the board is initialized with friends support.
		if (isShowing && save != null && Time.realtimeSinceStartup > lastRefresh + leaderboard.Throttle && Game.Instance.Controls.MenuActions.Highscores.WasPressed && Leaderboard != null && Leaderboard.SupportsFriends) {
			save.ArcadeLeaderboardMode = save.ArcadeLeaderboardMode == ArcadeLeaderboardMode.Global ? ArcadeLeaderboardMode.Friends : ArcadeLeaderboardMode.Global;
			Refresh();
		}
	}

	public void Show(bool refresh = true, bool showSubmitting = false) {
		gameObject.SetActive(true);
		isShowing = true;

		// Alpha starts at 0 so the entries fade in from hidden through FixedUpdate.
		EntriesCanvasGroup.alpha = 0;

		if (refresh) {
			Refresh();
		} else {
			Loading.enabled = !showSubmitting;
			Submitting.enabled = showSubmitting;
		}

		Animator.SetBool("Show", true);
	}

	public void Hide() {
		isShowing = false;
		Animator.SetBool("Show", false);
		gameObject.SetActive(false);
	}

	public void Refresh() {
		lastRefresh = Time.realtimeSinceStartup;

		Debug.Log("Refreshing leaderboards");
		Loading.enabled = true;
		Submitting.enabled = false;
		isLoading = true;

		// Falls back to global when friends are unsupported or the board is not initialized yet,
		// even if the save asks for friends.
		if (save.ArcadeLeaderboardMode == ArcadeLeaderboardMode.Friends && Leaderboard != null && Leaderboard.SupportsFriends) {
			leaderboard.LoadEntriesFriends((List<LeaderboardEntry> entries, bool ioError) => {
				// An I/O error is passed on as a null list, which Initialize shows as an error.
				Initialize(ioError ? null : entries);
			}, true);
		} else {
			leaderboard.LoadEntriesGlobal((List<LeaderboardEntry> entries, bool ioError) => {
				Initialize(ioError ? null : entries);
			}, true);
		}
	}

	private void UpdateTitleText() {
		if (this.Leaderboard == null || !this.Leaderboard.SupportsFriends) {
			TitleText.enabled = false;
			return;
		}
		TitleText.text = Game.Instance.LocalizationManager.GetString("leaderboard_mode_" + save.ArcadeLeaderboardMode.ToString().ToLower());
		TitleText.enabled = true;
	}

	private void Initialize(List<LeaderboardEntry> entries) {
		Loading.enabled = false;
		Submitting.enabled = false;

		UpdateTitleText();

		var children = new List<GameObject>();
		foreach (Transform child in Entries.transform) {
			children.Add(child.gameObject);
		}

		children.ForEach(child => Destroy(child));

		// On failure isLoading stays true, so the entries stay faded out and the loading text
		// shows the error message.
		if (entries == null) {
			Loading.enabled = true;
			Loading.text = "Error loading";
			return;
		}

		isLoading = false;

		Debug.Log("Got leaderboard: " + entries.Count + " : " + save.CenterLeaderboards + " : " + save.ArcadeLeaderboardMode);

		foreach (var entry in entries) {
			Debug.Log(entry.Rank + ". " + entry.Name + " " + entry.Score);
			var instance = Instantiate(EntryPrefab, Vector3.zero, Quaternion.identity, Entries);
			instance.Initialize(entry);
		}
	}
}
