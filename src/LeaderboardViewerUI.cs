/*
 * Shows one platform leaderboard at a time and lets menu input step through a fixed list of board
 * names, switch between global and friends views, and switch between top ranks and ranks around
 * the player. InitializeStore must run first: it takes the Save, collects the entry rows and
 * starts the first load, and FixedUpdate does nothing until then. Each change goes through
 * OnLeaderboardChanged, which initializes a platform leaderboard object. OnLeaderboardInitialized
 * then picks the global or friends query, and OnLoadEntries fills the rows. The Loading flag and a
 * throttle time block further input while a request runs.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System.Linq;

public class LeaderboardViewerUI : StoreConsumer<Save>
{
    [Header("UI")]

    public LocalizedTextUI LeaderboardNameText;
    public LocalizedTextUI StatusText;

    public TextMeshProUGUI ResultsText;
    public Transform EntriesRoot;

    public LocalizedTextUI SelectButton;
    public LocalizedTextUI GlobalFriendsButton;
    public LocalizedTextUI CenterButton;

    [Header("Backgrounds")]

    public SpriteRenderer[] Backgrounds;

    [Header("State")]

    public bool Loading;

    /// <summary>
    /// The order sets left and right navigation, and each name is used three ways: as the platform
    /// board id, to build a localization key, and to match the name of a Backgrounds GameObject.
    /// </summary>
    public string[] leaderboardNames =
    {
        "Arcade The One",
        "Arcade The Tank",
        "Arcade The Warlock",
        "Arcade The Warrior",
        "Arcade The Fragile",
        "Arcade The Splosive",
        "Boneyard Endless",
        "Factory Endless",
        "Pusworks Endless",
        "Labs Endless",
        "Inferno Endless",
        "Lava Climb",
    };

    /// <summary>
    /// Created once from the platform prefab on the first load and reused for every later board.
    /// </summary>
    Leaderboard leaderboard;
    int currentLeaderboard;
    bool exiting;

    Save save;
    float lastLoad;

    List<LeaderboardEntryUI> entriesUI;

    private void FixedUpdate()
    {
        if (save == null)
            return;

        // Background color

        foreach (var b in Backgrounds)
        {
            // Fades the background whose GameObject name matches the current board towards white
            // and all others towards clear; with a 0.02 s fixed step the factor is 0.1, so each
            // step closes a tenth of the gap.
            b.color = Color.Lerp(b.color, b.gameObject.name == leaderboardNames[currentLeaderboard] ? Color.white : Color.clear, Time.fixedDeltaTime * 5);
        }

        // Back

        if (Game.Instance.Controls.MenuActions.Back.WasPressed && !exiting)
        {
            exiting = true;
            Game.Instance.FadeThenLoadScene("Menu", "");
        }

        // Input is ignored while a load runs or for Throttle seconds after the last load started;
        // e.g. lastLoad 10 and Throttle 2 accept input again only from time 12.
        if (Loading || exiting || (lastLoad + leaderboard.Throttle > Time.time))
            return;

        // Input

        bool reload = false;

        int oldLeaderboard = currentLeaderboard;

        if (Game.Instance.Controls.MenuActions.Left.WasPressed)
        {
            // Clamped, not wrapped: Left at index 0 stays at 0 and triggers no reload.
            currentLeaderboard = Mathf.Max(0, currentLeaderboard - 1);
        }

        if (Game.Instance.Controls.MenuActions.Right.WasPressed)
        {
            currentLeaderboard = Mathf.Min(leaderboardNames.Length - 1, currentLeaderboard + 1);
        }

        if (Game.Instance.Controls.MenuActions.Highscores.WasPressed)
        {
            // Boards without friends support ignore this toggle, so the saved mode is left alone.
            if (leaderboard.SupportsFriends)
            {
                save.ArcadeLeaderboardMode = save.ArcadeLeaderboardMode == ArcadeLeaderboardMode.Global ? ArcadeLeaderboardMode.Friends : ArcadeLeaderboardMode.Global;

                UpdateGlobalFriendText();
                reload = true;
            }
        }

        if (Game.Instance.Controls.MenuActions.Ok.WasPressed)
        {
            save.CenterLeaderboards = !save.CenterLeaderboards;

            UpdateCenterText();
            reload = true;
        }

        // Process

        if (reload || currentLeaderboard != oldLeaderboard)
        {
            OnLeaderboardChanged();
        }
    }

    void UpdateGlobalFriendText()
    {
        GlobalFriendsButton.SetKey(save.ArcadeLeaderboardMode == ArcadeLeaderboardMode.Global ? "leaderboards_button_global" : "leaderboards_button_friends");
    }

    void UpdateCenterText()
    {
        CenterButton.SetKey(save.CenterLeaderboards ? "leaderboards_button_center" : "leaderboards_button_top");
    }

    void OnLeaderboardChanged()
    {
        lastLoad = Time.time;

        StatusText.SetKey("arcade_highscore_list_loading");

        // The key is built from the name, e.g. "Lava Climb" gives "leaderboard_lava_climb".
        LeaderboardNameText.SetKey("leaderboard_" + leaderboardNames[currentLeaderboard].Replace(" ", "_").ToLower());

        Loading = true;
        ClearEntries();

        if (leaderboard == null)
        {
            leaderboard = Instantiate(Game.Instance.Platform.Leaderboard);
        }

        leaderboard.Initialize(leaderboardNames[currentLeaderboard], OnLeaderboardInitialized);
    }

    void OnLeaderboardInitialized(bool success)
    {
        // Loading is cleared here and set again below once the query starts, so a failed init
        // leaves Loading false and input unlocked for another try.
        Loading = false;
        StatusText.SetKey("");

        if (!success)
        {
            Debug.LogError("Failed to initialize leaderboard: " + leaderboard);
            StatusText.SetKey("leaderboards_failure_loading");
            return;
        }

        StatusText.SetKey("arcade_highscore_list_loading");
        Loading = true;

        GlobalFriendsButton.gameObject.SetActive(leaderboard.SupportsFriends);

        // Friends mode falls back to the global query when the board cannot do friends, without
        // changing the saved mode.
        if (save.ArcadeLeaderboardMode == ArcadeLeaderboardMode.Global || !leaderboard.SupportsFriends)
            leaderboard.LoadEntriesGlobal(OnLoadEntries, save.CenterLeaderboards);
        else
            leaderboard.LoadEntriesFriends(OnLoadEntries, save.CenterLeaderboards);
    }

    void ClearEntries()
    {
        foreach (var e in entriesUI)
            e.gameObject.SetActive(false);
    }

    void OnLoadEntries(List<LeaderboardEntry> entries, bool error)
    {
        if (error)
        {
            Debug.LogError("Error loading leaderboard");
            StatusText.SetKey("leaderboards_failure_loading");
            // A load error leaves the viewer for the menu; exiting stops FixedUpdate from reacting
            // to Back or starting another load.
            exiting = true;
            Game.Instance.FadeThenLoadScene("Menu", "");
            return;
        }

        // An empty result in centered or friends view resets both settings to global top and
        // reloads once; a second empty result has both flags false and falls through, hiding every
        // row.
        if (entries.Count == 0)
        {
            if (save.CenterLeaderboards || save.ArcadeLeaderboardMode == ArcadeLeaderboardMode.Friends)
            {
                save.ArcadeLeaderboardMode = ArcadeLeaderboardMode.Global;
                save.CenterLeaderboards = false;
                UpdateCenterText();
                UpdateGlobalFriendText();
                leaderboard.LoadEntriesGlobal(OnLoadEntries, save.CenterLeaderboards);
                return;
            }
        }

        // Rows beyond the returned entries are hidden, and entries beyond the row count are not
        // shown.
        for (int i = 0; i < entriesUI.Count; i++)
        {
            var e = entriesUI[i];

            if (i < entries.Count)
            {
                e.gameObject.SetActive(true);
                e.Initialize(entries[i]);
            }
            else
            {
                e.gameObject.SetActive(false);
            }
        }

        Loading = false;
        StatusText.SetKey("");
    }

    public override void InitializeStore(Save save)
    {
        this.save = save;

        Game.Instance.FadeIn();

        entriesUI = EntriesRoot.GetComponentsInChildren<LeaderboardEntryUI>().ToList();

        // Clamped so a stored index outside the list, e.g. 20 with 12 names, opens the last board.
        currentLeaderboard = Mathf.Clamp(save.SelectedLeaderboard, 0, leaderboardNames.Length - 1);
        OnLeaderboardChanged();

        UpdateGlobalFriendText();
        UpdateCenterText();
    }
}
