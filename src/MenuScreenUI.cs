/*
 * Runs the main menu. Start restores the last selected item from a static index, points the camera
 * at its target, fades in, starts the music and sets up looping vertical navigation. Update keeps
 * that index in step with the current selection and restores the selection after a pause.
 * FixedUpdate toggles and scrolls a patch-notes panel with Pause, reloads the menu on Restart, and
 * records presses to detect an input sequence that grants gems and clears every level. When the
 * save loads and the platform is initialized, achievements are unlocked from save values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuScreenUI : StoreConsumer<Save> {

    public Transform CameraTarget;
    public AudioClip Music;
    public CanvasGroup CanvasGroup;

    public Transform Buttons;

    public GameObject CampaignButton;
    public UnityEngine.UI.Selectable ArcadeButton;
    public GameObject ExitButton;

    public AudioClip CheatClip;

    public OptionsUI OptionsUI;

    public UnityEngine.UI.ScrollRect PatchNotesScrollRect;
    public CanvasGroup PatchNotesCanvasGroup;
    public RectTransform PatchNotesContent;
    
    Save save;

    public List<GameObject> PossiblySelectedGameObjects;
    
    /// <summary>
    /// The index is stored in a static field on Game, so it outlives reloads of the menu scene;
    /// IndexOf gives -1 for an object that is not in the list.
    /// </summary>
    public void SetSelectedButtonId(GameObject selected) {
        Game.MainMenuSelectedItemIndex = PossiblySelectedGameObjects.IndexOf(selected);
    }
    
    public override void InitializeStore(Save s) {
        save = s;
        
        // These checks repeat each time the save loads, and only when the platform layer is
        // initialized.
        if (Game.Instance.Platform.Initialized) {
            if (save.GetOrCreateSaveData("Inferno Boss").Cleared) {
                Game.Instance.Platform.PostStat("stat_beat_the_game", 1);
                Game.Instance.Platform.UnlockAchievement("beat_the_game");
            }
            
            if (save.AccumulatedGems >= 10000) {
                Game.Instance.Platform.UnlockAchievement("unlock_wizard");
            }

            // This requires strictly more than 26161; an equal score does not unlock it.
            if (save.ArcadeHighscore > 26161) {
                Game.Instance.Platform.UnlockAchievement("beat_the_dev");
            }
        }
    }

    public override void Start() {
        base.Start();
        
        // The stored index must point into PossiblySelectedGameObjects; on the first visit it is
        // whatever the static field holds.
        var selectedObject = PossiblySelectedGameObjects[Game.MainMenuSelectedItemIndex];
        
        Game.Instance.EventSystem.SetSelectedGameObject(selectedObject);

        Game.Instance.GameClock.paused = false;
        
        Game.Instance.GameCamera.GetComponent<CameraFollow>().Follow = CameraTarget;
        
        Game.Instance.FadeIn();
        MusicManager.CrossFade(Music, false);
        
        UIUtils.SetupLoopingVerticalNavigation(Buttons);
    }

    /// <summary>
    /// Pause state from the previous frame, used to detect the step where a pause ends.
    /// </summary>
    bool wasPaused;
    private void Update() {
        CanvasGroup.interactable = !Game.Instance.Paused;
        
        // When the pause ends, the remembered menu item is selected again, because the pause
        // screen may have moved the selection elsewhere.
        if (wasPaused && !Game.Instance.Paused) {
            Game.Instance.EventSystem.SetSelectedGameObject(PossiblySelectedGameObjects[Game.MainMenuSelectedItemIndex]);
        }
        
        // Only selections inside this menu update the stored index, so selections on other screens
        // leave it alone.
        if (Game.Instance.EventSystem.currentSelectedGameObject != null && Game.Instance.EventSystem.currentSelectedGameObject.transform.IsChildOf(transform)) {
            SetSelectedButtonId(Game.Instance.EventSystem.currentSelectedGameObject);
        }
        
        wasPaused = Game.Instance.Paused;
    }

    /// <summary>
    /// Emptying the buffer first stops the same ten presses from matching again on the next step.
    /// Sets both gem counts to 100000 and marks Cleared for every grid cell that has a scene.
    /// </summary>
    public void DoUnlockAll() {
        lastPresses = "";

        Debug.Log("CHEAT");

        save.AccumulatedGems = 100000;
        save.Gems = 100000;

        for (int x = 0; x < Game.Instance.Levels.Grid.GetLength(0); x++) {
            for (int y = 0; y < Game.Instance.Levels.Grid.GetLength(1); y++) {
                if (Game.Instance.Levels.Grid[x, y] != null && Game.Instance.Levels.Grid[x, y].Scene != null) {
                    save.GetOrCreateSaveData(Game.Instance.Levels.Grid[x, y].Scene).Cleared = true;    
                }
            }
        }
    }
    
    string lastPresses = "";
    bool patchNotes;
    private void FixedUpdate() {
        // While options are open, Pause does not toggle the patch notes; closing them restores the
        // remembered menu selection.
        if (Game.Instance.Controls.MenuActions.Pause.WasPressed && !OptionsUI.IsShowing) {
            patchNotes = !patchNotes;
            if (!patchNotes) {
                Game.Instance.EventSystem.SetSelectedGameObject(PossiblySelectedGameObjects[Game.MainMenuSelectedItemIndex]);
            }
        }
        
        var deltaTime = Game.Instance.InterfaceClock.fixedDeltaTime;
        // Eases the panel alpha toward its target by deltaTime * 10 of the gap each step, using
        // the interface clock.
        PatchNotesCanvasGroup.alpha = Mathf.Lerp(PatchNotesCanvasGroup.alpha, patchNotes ? 1 : 0, deltaTime * 10);

        if (patchNotes) {
            // Clearing the selection every step while the notes are open stops Up and Down from
            // also moving through the menu buttons.
            Game.Instance.EventSystem.SetSelectedGameObject(null);

            if (Game.Instance.Controls.MenuActions.Up.State) {
                // Up moves the content down and Down moves it up, at 100 units per second.
                PatchNotesContent.transform.localPosition += Vector3.down * 100 * deltaTime;
            }

            if (Game.Instance.Controls.MenuActions.Down.State) {
                PatchNotesContent.transform.localPosition += Vector3.up * 100 * deltaTime;
            }
            
            // Y is clamped to the range from 0 to the content height, so at y = 0 holding Up has
            // no effect.
            PatchNotesContent.transform.localPosition = new Vector3(0, Mathf.Clamp(PatchNotesContent.transform.localPosition.y, 0, PatchNotesContent.sizeDelta.y));
        }
        
        if (Game.Instance.Controls.MenuActions.Restart.WasPressed) {
            Game.Instance.FadeThenLoadScene("Menu", "");
        }
        // Every menu action press is appended as one letter, including the Pause press that also
        // toggles the notes.
        if (Game.Instance.Controls.MenuActions.Up.WasPressed) {
            lastPresses += "U";
        }
        if (Game.Instance.Controls.MenuActions.Down.WasPressed) {
            lastPresses += "D";
        }
        if (Game.Instance.Controls.MenuActions.Left.WasPressed) {
            lastPresses += "L";
        }
        if (Game.Instance.Controls.MenuActions.Right.WasPressed) {
            lastPresses += "R";
        }
        if (Game.Instance.Controls.MenuActions.Back.WasPressed) {
            lastPresses += "B";
        }
        if (Game.Instance.Controls.MenuActions.Ok.WasPressed) {
            lastPresses += "A";
        }
        if (Game.Instance.Controls.MenuActions.Pause.WasPressed) {
            lastPresses += "P";
        }
        
        // Only the last ten letters are compared, so any earlier presses are ignored.
        if (lastPresses.Length >= 10 && lastPresses.Substring(lastPresses.Length - 10) == "UUDDLRLRBA") {
            SoundManager.PlayAtPosition(Vector3.zero, CheatClip);
            DoUnlockAll();
        }
    }
    
    public void Test() {
        Debug.Log("TEST!");
    }
}
