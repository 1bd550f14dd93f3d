/*
 * A single persistent Game holds references to the game's systems, reached through Game.Instance.
 * The first instance to wake keeps itself across scene loads, and any later one destroys itself.
 * Awake creates the platform, starts loading the Options and Save stores, and starts coroutines
 * that update the platform after each frame and each fixed step. FadeThenLoadScene raises
 * BeforeSceneLoad, fades out, deactivates the old scene, shows an optional tip and loads the new
 * scene in the background. On completion it re-enables input and recreates the selection tracker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using CleverCrow.Fluid.UniqueIds;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using InControl;
using UnityEngine.Analytics;
using Chronos;

public class Game : SerializedMonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. Later copies find it non-null and destroy themselves before doing
    /// any setup.
    /// </summary>
    private static Game _instance;

    /* Dev & Balancing Params */
    public const int DEV_SCORE = 26161;

    /* Static Paramters : Temporary storage of values */
    public static int MainMenuSelectedItemIndex = 0;
    /// <summary>
    /// Static, so it outlives any scene. SetSaveSlot changes it only after its first Save load
    /// completes.
    /// </summary>
    public static int SaveSlot = 0;

    [HeaderAttribute("Systems")]
    public Platform Platform;
    public StoreManager StoreManager;
    public LocalizationManager LocalizationManager;
    public EventSystem EventSystem;
    public new Camera GameCamera;
    public Camera ScreenCamera;
    public Camera UICamera;
    public Camera PersistentCamera;
    public CameraFollow CameraFollow;
    public Controls Controls;
    public Interval PauseInterval;
    public ColorReduction ColorReduction;
    public RenderTargetResolutionScaler ResolutionScaler;
    public Levels Levels;
    public NotificationsUI NotificationsUI;
    public SelectionTrackerUI SelectionTrackerPrefab;
    public IconSet Icons;
    public UISounds Sounds;
    public DamageScaler DamageScaler;
    public Canvas WorldCanvas;
    public InControlInputModule InputModule;

    [HeaderAttribute("Modal")]
    public Animator ModalAnimator;
    public TMP_Text ModalTitle;
    public TMP_Text ModalDescription;
    public Button ModalButton;
    public TextMeshProUGUI ModalButtonText;
    public TextMeshProUGUI TipText;
    public TextMeshProUGUI LoadingText;

    [HeaderAttribute("Platforms")]
    public ExpoPlatform ExpoPlatform;
    public DummyPlatform DummyPlatform;
    public SteamPlatform SteamPlatform;
    public KartridgePlatform KartridgePlatform;
    public SwitchPlatform SwitchPlatform;

    [HeaderAttribute("Time")]
    public GlobalClock InterfaceClock;
    public GlobalClock GameClock;

    [HeaderAttribute("Misc")]
    public Texture2D FontTexture;
    public Texture2D MousePointerTexture;

    /// <summary>
    /// Only the game clock pauses. Fades advance by InterfaceClock, so they keep running while
    /// Paused is true.
    /// </summary>
    public bool Paused
    {
        get => GameClock.paused;
        set => GameClock.paused = value;
    }

    /// <summary>
    /// Raised through OnEnemyKilled with the health, the change and the damage source.
    /// </summary>
    public event System.Action<Health, float, Damage> EnemyKilled;

    public event System.Action<string> BeforeSceneLoad;

    private SelectionTrackerUI selectionTracker;
    /// <summary>
    /// Both stores arrive through StoreManager callbacks, so they stay null until loading
    /// completes. FadeAndLoad checks options for null before reading it.
    /// </summary>
    private Options options;

    private Save save;

    private byte[] __foolDaGC;

    private void InitializePlatform()
    {
        // Only the Steam platform reference is instantiated here. Platform then holds the copy,
        // not the prefab.
        Platform platform = SteamPlatform;
        Debug.Log($"Initializing Platform: {platform}");
        Platform = Instantiate(platform);
        Platform.Initialize();
    }

    void Awake()
    {
        // A later Game is destroyed before it touches any shared state.
        if (_instance != null)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        FontTexture.filterMode = FilterMode.Point;

        _instance = this;

        Application.targetFrameRate = 60;
        __foolDaGC = new byte[150000000];

        InitializePlatform();

        // Keeps this object, its coroutines and its references alive across every scene load.
        DontDestroyOnLoad(this.gameObject);

        // The cursor stays hidden until the loaded options enable the mouse.
        Cursor.visible = false;

        selectionTracker = Instantiate(SelectionTrackerPrefab, Vector3.zero, Quaternion.identity);

        AnalyticsEvent.GameStart();

        StoreManager.Load(
            "Options",
            delegate (Store store, int errorCode)
            {
                options = (Options)store;
                options.BeforeSaving += OnBeforeSaving;
                // Called once right away so the loaded mouse setting applies immediately. It runs
                // again before every options save.
                OnBeforeSaving(store, errorCode);
            }
        );

        StoreManager.Load(
            "Save",
            delegate (Store s, int e)
            {
                save = (Save)s;
            }
        );

        StartCoroutine(PlatformUpdate());
        StartCoroutine(PlatformFixedUpdate());
    }

    private void OnBeforeSaving(Store store, int errorCode)
    {
        Options options = (Options)store;
        Debug.Log(string.Format("OnBeforeSaving {0}", options.EnableMouse));
        if (options.EnableMouse)
        {
            Cursor.visible = true;
            // The hotspot (16, 16) is the click point inside the pointer texture, in pixels.
            Cursor.SetCursor(MousePointerTexture, new Vector2(16, 16), CursorMode.Auto);
        }
        else
        {
            Cursor.visible = false;
        }
    }

    private GameObject previousSelected;
    private IEnumerator PlatformUpdate()
    {
        while (true)
        {
            // Logs each change of UI selection, checked once per frame.
            if(EventSystem.currentSelectedGameObject != previousSelected)
            {
                Debug.Log($"Change: {EventSystem.currentSelectedGameObject}");
                previousSelected = EventSystem.currentSelectedGameObject;
            }

            // The platform updates after each frame has rendered, and the update is skipped while
            // Platform is null.
            yield return new WaitForEndOfFrame();

            if (Platform != null)
            {
                Platform.Update();
            }
        }
    }

    private IEnumerator PlatformFixedUpdate()
    {
        while (true)
        {
            // Platform.FixedUpdate runs once after every physics step.
            yield return new WaitForFixedUpdate();
            if (Platform != null)
            {
                Platform.FixedUpdate();
            }
        }
    }


    public static Game Instance
    {
        get { return _instance; }
    }

    public void Reboot()
    {
        // A new tracker is created by the completed callback in FadeAndLoad once the menu scene
        // has loaded.
        if (selectionTracker != null) Destroy(selectionTracker.gameObject);
        NotificationsUI.Clear();
        selectionTracker = null;

        FadeThenLoadScene("Menu");
    }

    private bool modalButtonPressed = false;
    /// <summary>
    /// Sets the flag that ShowModal polls and removes every listener from ModalButton, including
    /// ones added elsewhere. The next ShowModal then starts with only its own listener.
    /// </summary>
    private void OnModalButtonPress()
    {
        modalButtonPressed = true;
        ModalButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Callers yield on this coroutine. It finishes after the button is pressed and 0.25 seconds of
    /// hide animation have passed, then restores the selection that was current before the modal
    /// opened.
    /// </summary>
    public IEnumerator ShowModal(string title, string description, string button)
    {
        GameObject previousSelected = EventSystem.currentSelectedGameObject;

        ModalTitle.text = title;
        ModalDescription.text = description;
        ModalButtonText.text = button;
        ModalAnimator.SetTrigger("Show");

        ModalButton.Select();

        ModalButton.onClick.AddListener(OnModalButtonPress);

        while (!modalButtonPressed)
        {
            yield return new WaitForFixedUpdate();
        }

        modalButtonPressed = false;
        ModalAnimator.SetTrigger("Hide");
        yield return new WaitForSeconds(0.25f);
        EventSystem.SetSelectedGameObject(previousSelected);
    }

    public NotificationUI Notify(string text, Sprite icon)
    {
        return NotificationsUI.Show(text, icon);
    }

    /// <summary>
    /// Fade runs from 1 to 0 when fading in and from 0 to 1 when fading out, over 0.25 seconds of
    /// interface time. It then snaps to the exact end value.
    /// </summary>
    public IEnumerator Fade(bool fadeIn)
    {
        yield return new WaitForFixedUpdate();
        yield return new WaitForEndOfFrame();
        var time = 0f;
        var duration = 0.25f;
        while (time < duration)
        {
            if (fadeIn)
            {
                ColorReduction.Fade = 1 - (time / duration);
                // The tip blinks 0.15 s on and 0.15 s off. Within 0.25 s it shows for the first
                // 0.15 s and stays off for the rest.
                TipText.enabled = (time % 0.30f) < 0.15f;
            }
            else
            {
                ColorReduction.Fade = (time / duration);
            }
            // With an interface fixedDeltaTime of 0.02, time runs 0, 0.02 … 0.24, which makes 13
            // steps.
            time += InterfaceClock.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        if (fadeIn)
        {
            ColorReduction.Fade = 0f;
            // This switches off PersistentCamera after FadeAndLoad turned it on.
            PersistentCamera.enabled = false;
            TipText.enabled = false;
        }
        else
        {
            ColorReduction.Fade = 1f;
        }
    }

    private IEnumerator FadeAndLoad(string scene, string tipCategory = "")
    {
        // Input stays off until the new scene finishes loading.
        InputManager.Enabled = false;
        yield return Fade(false);
        yield return new WaitForEndOfFrame();
        // Deactivating every root object of the old scene stops its scripts and rendering before
        // the loading screen appears.
        foreach (GameObject o in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            o.SetActive(false);
        }

        // This isn't pretty but I'm in a crunch to finish the game, and this makes loading times seem faster
        // since if I run the GC before leaving the scene it hangs for a portion of the time. GC will hang
        // on the frame that it runs so depending on how long / how many things exist, it can hang the game
        // before we even get to PersistentCamera.enabled = true.
        GC.Collect();
        yield return new WaitForEndOfFrame();

        PersistentCamera.enabled = true;

        LoadingText.color = ColorReduction.Colors[2];
        // The tip shows only when a category was given, options have loaded and ShowTips is set.
        // It starts transparent and fades in below.
        if (tipCategory != "" && options != null && options.ShowTips)
        {
            TipText.enabled = true;
            TipText.text = LocalizationManager.RandomTip(tipCategory);
            TipText.color = Color.clear;
        }
        else
        {
            TipText.text = "";
        }
        yield return new WaitForEndOfFrame();

        string loading = LocalizationManager.GetString("loading_progress");
        LoadingText.text = "";

        Color c = ColorReduction.Colors[2];
        if (tipCategory != "")
        {
            yield return CoroutineUtils.FrameIterator(0.25f, delegate (float timer, float alpha)
            {
                TipText.color = Color.Lerp(Color.clear, c, alpha);
                return true;
            });
        }

        DamageScaler.Reset();
        AsyncOperation loadOperation = SceneManager.LoadSceneAsync(scene);
        // With activation deferred, Unity holds the load at progress 0.9 until
        // allowSceneActivation is set to true further down.
        loadOperation.allowSceneActivation = false;

        var duration = 3f;
        // Without a tip, the delegate returns false once progress reaches 0.9, and with a tip it
        // always returns true. In the last 0.25 of the 3 seconds the tip fades out, so timer 2.875
        // gives half opacity.
        yield return CoroutineUtils.FrameIterator(duration, delegate (float timer, float alpha)
        {
            if (timer > (duration - 0.25f))
            {
                TipText.color = Color.Lerp(c, Color.clear, (timer - (duration - 0.25f)) / 0.25f);
            }
            else
            {
                TipText.color = c;
            }

            if (tipCategory != "")
            {
                LoadingText.text = loading;
                // The loading text blinks with a 0.25-second period and is visible for the first
                // half of each.
                LoadingText.enabled = (timer % 0.25f) < 0.125f;
            }
            else
            {
                return loadOperation.progress < 0.9f;
            }

            return true;
        });

        TipText.text = "";
        loadOperation.allowSceneActivation = true;

        // Input comes back, and a selection tracker is created, only in the newly loaded scene.
        loadOperation.completed += delegate (AsyncOperation a)
        {
            selectionTracker = Instantiate(SelectionTrackerPrefab, Vector3.zero, Quaternion.identity);
            InputManager.Enabled = true;
        };

        yield return null;
    }


    /// <summary>
    /// Notifies BeforeSceneLoad listeners with the scene name, then runs the load on Game, which
    /// survives the scene change.
    /// </summary>
    public Coroutine FadeThenLoadScene(string scene, string tipCategory = "")
    {
        if (BeforeSceneLoad != null)
        {
            BeforeSceneLoad.Invoke(scene);
        }
        return StartCoroutine(FadeAndLoad(scene, tipCategory));
    }

    public Coroutine FadeIn()
    {
        return StartCoroutine(Fade(true));
    }

    public Coroutine FadeOut()
    {
        return StartCoroutine(Fade(false));
    }

    /// <summary>
    /// Blackout and Whiteout set the fade instantly, with no animation.
    /// </summary>
    public void Blackout()
    {
        ColorReduction.Fade = 1f;
    }

    public void Whiteout()
    {
        ColorReduction.Fade = 0f;
    }

    void OnDestroy()
    {
        if (Platform != null)
        {
            // Releases the platform when the Game object is destroyed.
            Platform.Dispose();
        }
    }

    public void OnEnemyKilled(Health health, float delta, Damage source)
    {
        if (EnemyKilled != null)
        {
            EnemyKilled(health, delta, source);
        }
    }

    /// <summary>
    /// Loads Save under the current slot first, then switches SaveSlot and asks StoreManager to
    /// reload. The callback receives the reloaded store and its error code.
    /// </summary>
    public void SetSaveSlot(int i, StorageHandler callback)
    {
        Debug.Log(string.Format("Setting SaveSlot: {0}", i));
        StoreManager.Load(
            "Save",
            delegate (Store s, int e)
            {
                Game.SaveSlot = i;
                StoreManager.Reload(
                    "Save",
                    delegate (Store store, int errorCode)
                    {
                        Save save = (Save)store;
                        // The cast requires the reloaded store to be a Save.
                        Debug.Log(string.Format("STORE RELOADED: {0} Error: {1} GEMS: {2} SLOT: {3}", store, errorCode, save.AccumulatedGems, Game.SaveSlot));
                        callback(store, errorCode);
                    }
                );
            }
        );
    }
}
