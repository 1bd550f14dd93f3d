/*
 * Builds and runs the campaign map screen. When the save store is ready, InitializeStore spawns
 * one button for each non-empty cell of the level grid, picks a prefab by cell type and lays the
 * buttons out in a slanted grid. Once options load, it links explicit controller navigation
 * between neighbouring buttons. Each fixed step then keeps a button selected, fades the chapter
 * backgrounds and palette toward the selected button's chapter, moves the parallax layers and
 * refreshes the objectives panel. The save and button list are only set by InitializeStore, so
 * selection lookups depend on it having run.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class MapScreenUI : StoreConsumer<Save> {

    public GameObject Selected;
    public LevelButtonUI LevelButtonPrefab;
    public LevelButtonUI ShopButtonPrefab;
    public LevelButtonUI BossButtonPrefab;
    public LevelButtonUI DummyButtonPrefab;
    public LevelButtonUI EndlessButtonPrefab;
    public LevelButtonUI GatewayButtonPrefab;
    public LevelButtonUI TutorialButtonPrefab;
    public Levels Levels;
    public Transform Scroll;
    public MapScroll MapScroll;
    public CanvasGroup CanvasGroup;
    public AudioClip Music;
    /// <summary>
    /// Layer i follows the scroll offset scaled by (i + 0.5) * ParallaxScale, so with 0.2 layer 0
    /// moves at 0.1 and layer 2 at 0.5 of the scroll.
    /// </summary>
    public Transform[] ParallaxLayers;
    public float ParallaxScale = 0.2f;
    /// <summary>
    /// Keyed by chapter name and compared against the selected button's LevelObject.Chapter.
    /// </summary>
    public Dictionary<string, SpriteRenderer> Backgrounds;
    public TextMeshProUGUI ChapterText;
    public TextMeshProUGUI LevelText;
    public Text CurrencyText;
    public CanvasGroup Objectives;
    public CanvasGroup ObjectivePrefab;
    public AudioClip EnterLevelClip;
    public AudioClip BackClip;
    /// <summary>
    /// Grid spacing used to place buttons; Stride shifts each lower row left by Stride * Width
    /// units.
    /// </summary>
    public float Width = 32;
    public float Height = 34;
    public float Stride = 0.125f;
    
    Save save;
    List<LevelButtonUI> buttons;
    /// <summary>
    /// Filled from every ColorScheme in the scene, keyed by Name, and read each step when automatic
    /// color reduction is on.
    /// </summary>
    Dictionary<string, ColorScheme> colorSchemes;
    
    public void GoBack() {
        Game.Instance.FadeThenLoadScene("Menu", "");
        SoundManager.PlayAtPosition(Game.Instance.GameCamera.transform.position, BackClip, 0.5f);
    }

    /// <summary>
    /// Runs once the save loads: resets pause, shows gems, indexes color schemes, starts music and
    /// fade, spawns the buttons, initializes them against the full grid, then links navigation
    /// after options load.
    /// </summary>
    public override void InitializeStore(Save s) {
        Debug.Log("InitializeStore()");
        
        save = s;
        
        // Unpausing here matters because FixedUpdate leaves the canvas non-interactable and skips
        // all selection work while paused.
        Game.Instance.Paused = false;
        
        CurrencyText.text = s.Gems.ToString();

        colorSchemes = new Dictionary<string, ColorScheme>();
        // Dictionary.Add throws if two schemes share a Name.
        foreach (ColorScheme colorScheme in GameObject.FindObjectsOfType<ColorScheme>()) {
            colorSchemes.Add(colorScheme.Name, colorScheme);
        }

        if (Music != null) {
            MusicManager.CrossFade(Music, false);
        }
        
        Game.Instance.GameCamera.GetComponent<CameraFollow>().SetTargetPosition(Vector3.zero);
        
        // Blacking out first makes the fade in always start from black, whatever state the camera
        // fade was in.
        CameraFade.BlackOut();
        CameraFade.FadeIn();
        
        buttons = new List<LevelButtonUI>();

        // Mirrors the dimensions of Levels.Grid; cells with no level object or type None stay
        // null, which is how later code tells empty cells apart.
        var buttonGrid = new LevelButtonUI[Levels.Grid.GetLength(0), Levels.Grid.GetLength(1)];
        
        var scaler = GetComponentInParent<CanvasScaler>();
        
        for (int x = 0; x < Levels.Grid.GetLength(0); x++) {
            for (int y = 0; y < Levels.Grid.GetLength(1); y++) {
                var levelObject = Levels.Grid[x, y];
                if (levelObject != null && levelObject.Type != LevelObjectType.None) {

                    // Later checks override earlier ones; Teleporter reuses the gateway prefab,
                    // and any type not listed keeps the plain level prefab.
                    var prefab = LevelButtonPrefab;
                    if (levelObject.Type == LevelObjectType.Shop) {
                        prefab = ShopButtonPrefab;
                    }
                    if (levelObject.Type == LevelObjectType.Boss) {
                        prefab = BossButtonPrefab;
                    }
                    if (levelObject.Type == LevelObjectType.Dummy) {
                        prefab = DummyButtonPrefab;
                    }
                    if (levelObject.Type == LevelObjectType.Endless) {
                        prefab = EndlessButtonPrefab;
                    }
                    if (levelObject.Type == LevelObjectType.Gateway) {
                        prefab = GatewayButtonPrefab;
                    }
                    if (levelObject.Type == LevelObjectType.Teleporter) {
                        prefab = GatewayButtonPrefab;
                    }
                    if (levelObject.Type == LevelObjectType.Tutorial) {
                        prefab = TutorialButtonPrefab;
                    }

                    var button = Instantiate(prefab, Vector3.zero, Quaternion.identity, Scroll);
                    
                    // A gateway's animator gets Active only when every one of the four listed
                    // chapter bosses is Cleared in the save; a single uncleared boss leaves it
                    // inactive.
                    if (levelObject.Type == LevelObjectType.Gateway) {
                        string[] chapterBosses = { 
                            "Boneyard Boss", 
                            "Factory Boss", 
                            "Pusworks Boss",
                            "Labs Boss",
                        };
                        bool activate = true;
                        foreach (var boss in chapterBosses) {
                            if (!s.GetOrCreateSaveData(boss).Cleared) {
                                activate = false;
                                break;
                            }
                        }
                        if (activate) {
                            button.GetComponent<Animator>().SetBool("Active", true);
                        }
                        // Moving it to the first sibling draws it behind the other buttons under
                        // Scroll, since earlier UI siblings render first.
                        button.transform.SetSiblingIndex(0);
                    }
                    // Example with the defaults: cell (2, 4) goes to ((2 - 4 * 0.125) * 32, -4 *
                    // 34) = (48, -136), so each row down sits 4 units further left.
                    button.transform.localPosition = new Vector3((x - y * Stride) * Width, -y * Height, 0);

                    button.name = levelObject.Scene;
                    button.LevelObject = levelObject;
                    
                    buttons.Add(button);
                    buttonGrid[x, y] = button;
                }
            }
        }

        // Done in a second pass so each button sees a grid where every neighbour has already been
        // created.
        foreach (var button in buttons) {
            button.Initialize(s, buttonGrid);
        }
        
        // Navigation is wired inside the load callback, so it is set up only after the Options
        // store has loaded; the error argument is not checked.
        StoreManager.Load("Options", (o, e) => {
            var options = o as Options;
            
            for (int x = 0; x < buttonGrid.GetLength(0); x++) {
                for (int y = 0; y < buttonGrid.GetLength(1); y++) {
                    if (buttonGrid[x, y] == null) {
                        continue;
                    }
                    var nav = buttonGrid[x, y].Button.navigation;
                    nav.mode = Navigation.Mode.Explicit;
                    
                    var current = buttonGrid[x, y];
                    
                    // Neighbours are only the directly adjacent grid cells; they are null at the
                    // grid edges or where a cell is empty.
                    var left = x > 0 ? buttonGrid[x - 1, y] : null;
                    var right = x < buttonGrid.GetLength(0) - 1 ? buttonGrid[x + 1, y] : null;
                    var up = y > 0 ? buttonGrid[x, y - 1] : null;
                    var down = y < buttonGrid.GetLength(1) - 1 ? buttonGrid[x, y + 1] : null;

                    // Cleared first so that no link set on the prefab carries over when the
                    // conditions below fail.
                    nav.selectOnLeft = null;
                    nav.selectOnRight = null;
                    nav.selectOnUp = null;
                    nav.selectOnDown = null;

                    // A link is set only if this cell connects that way or CampaignMapFreeMove is
                    // on, and the neighbour is interactable when the callback runs; for example,
                    // ConnectionLeft false with free move off gives no left link even when a left
                    // button exists.
                    if (left != null) {
                        if (current.LevelObject.ConnectionLeft || options.CampaignMapFreeMove) {
                            if (left.Button.interactable) {
                                nav.selectOnLeft = left.Button;
                            }
                        }
                    }
                    if (right != null) {
                        if (current.LevelObject.ConnectionRight || options.CampaignMapFreeMove) {
                            if (right.Button.interactable) {
                                nav.selectOnRight = right.Button;
                            }
                        }
                    }
                    if (up != null) {
                        if (current.LevelObject.ConnectionUp || options.CampaignMapFreeMove) {
                            if (up.Button.interactable) {
                                nav.selectOnUp = up.Button;
                            }
                        }
                    }
                    if (down != null) {
                        if (current.LevelObject.ConnectionDown || options.CampaignMapFreeMove) {
                            if (down.Button.interactable) {
                                nav.selectOnDown = down.Button;
                            }
                        }
                    }
                    
                    // Navigation is a struct copy, so the edited value has to be assigned back to
                    // take effect.
                    current.Button.navigation = nav;
                }
            }
        });
    }

    /// <summary>
    /// Returns the button to treat as selected this step, repairing the EventSystem selection when
    /// it is empty or belongs to another screen.
    /// </summary>
    LevelButtonUI SelectButton() {
        // A selection outside this screen's hierarchy is dropped, so the fallbacks below take
        // over.
        if (Game.Instance.EventSystem.currentSelectedGameObject != null && !Game.Instance.EventSystem.currentSelectedGameObject.transform.IsChildOf(transform)) {
            Game.Instance.EventSystem.SetSelectedGameObject(null);
        }
        
        if (Game.Instance.EventSystem.currentSelectedGameObject == null && save != null) {
            // The fallbacks run in order: the last button that was valid, then the button for
            // save.CurrentLevel, then the Tutorial button; if none match, nothing is selected.
            if (lastValidSelection != null) {
                Game.Instance.EventSystem.SetSelectedGameObject(lastValidSelection.gameObject);
                return lastValidSelection;
            } else  {
                var button = buttons.Find(d => d.LevelObject != null && d.LevelObject.Scene == save.CurrentLevel);
                if (button == null) {
                    button = buttons.Find(d => d.LevelObject != null && d.LevelObject.Scene == "Tutorial");
                }
                if (button != null) {
                    Game.Instance.EventSystem.SetSelectedGameObject(button.gameObject);
                    return button;
                }
            }
        } else if (Game.Instance.EventSystem.currentSelectedGameObject != null) {
            // This can be null when the selected object under this screen has no LevelButtonUI.
            var button = Game.Instance.EventSystem.currentSelectedGameObject.GetComponent<LevelButtonUI>();
            return button;
        }
        return null;
    }

    /// <summary>
    /// Interface-clock time since the canvas last became interactable; any paused step resets it.
    /// </summary>
    float timer;
    /// <summary>
    /// The previous step's result, which may be null; it is compared each step to detect a change
    /// of selection.
    /// </summary>
    LevelButtonUI lastSelection;
    /// <summary>
    /// The last non-null button with a level object, restored when the selection is lost.
    /// </summary>
    LevelButtonUI lastValidSelection;
    private void FixedUpdate() {
        // Pausing disables both input on the map and scrolling, and skips the rest of the step.
        CanvasGroup.interactable = !Game.Instance.Paused;
        this.MapScroll.enabled = !Game.Instance.Paused;

        if (!CanvasGroup.interactable) {
            timer = 0;
            return;
        }
        timer += Game.Instance.InterfaceClock.fixedDeltaTime;
        
        // Back is ignored until the canvas has been interactable for at least one second.
        if (Game.Instance.Controls.MenuActions.Back.WasPressed && timer >= 1) {
            GoBack();
        }

        var button = SelectButton();
            if (button != null && button.LevelObject != null) {
                
                foreach (var key in Backgrounds.Keys) {
                    var background = Backgrounds[key];
                    // The selected chapter's background moves toward white at scale 1.5 and the
                    // others toward clear at 2.5; the factor fixedDeltaTime * 10 is 0.2 at a 0.02
                    // step, closing a fifth of the remaining gap per step.
                    background.color = Color.Lerp(background.color, button.LevelObject.Chapter == key ? Color.white : Color.clear, Time.fixedDeltaTime * 10);
                    
                    background.transform.localScale = Vector3.Lerp(background.transform.localScale, button.LevelObject.Chapter == key ? Vector3.one * 1.5f : Vector3.one * 2.5f, Time.fixedDeltaTime * 10);
                }
                
                if (Game.Instance.ColorReduction.Auto) {
                    // The chapter must exist as a key in colorSchemes, or the lookup throws.
                    Game.Instance.ColorReduction.SetColors(colorSchemes[button.LevelObject.Chapter].Colors);
                }
                
                for (int i = 0; i < ParallaxLayers.Length; i++) {
                    ParallaxLayers[i].transform.position = Scroll.localPosition * (i + 0.5f) * ParallaxScale;
                }

                // Objectives are only shown for Level and Boss buttons; for other types the panel
                // fades out but its children are kept.
                var showObjectives = button.LevelObject.Type == LevelObjectType.Level || button.LevelObject.Type == LevelObjectType.Boss;
                
                Objectives.alpha = Mathf.Lerp(Objectives.alpha, showObjectives ? 1 : 0, Time.deltaTime * 10);
                
                // Objective rows are rebuilt only when the selection changes to a level or boss;
                // otherwise only the two labels are refreshed.
                if (lastSelection != button && showObjectives) {
                    ChapterText.text = Game.Instance.LocalizationManager.GetString("chapter_" + button.LevelObject.Chapter.ToLower());
                    LevelText.text = button.LevelObject.Name;
                    
                    DestroyUtil.DestroyChildren(Objectives.transform);

                    // Each of the three objective flags comes from the save entry for the selected
                    // button's scene.
                    var cleared1 = save.GetOrCreateSaveData(button.LevelObject.Scene).Objective1Cleared;
                    var cleared2 = save.GetOrCreateSaveData(button.LevelObject.Scene).Objective2Cleared;
                    var cleared3 = save.GetOrCreateSaveData(button.LevelObject.Scene).Objective3Cleared;

                    CreateObjective(cleared1, button.LevelObject.Objective1, 1);
                    CreateObjective(cleared2, button.LevelObject.Objective2, 2);
                    CreateObjective(cleared3, button.LevelObject.Objective3, 3);
                } else {
                    ChapterText.text = Game.Instance.LocalizationManager.GetString("chapter_" + button.LevelObject.Chapter.ToLower());
                    LevelText.text = button.LevelObject.Name;
                }
                lastValidSelection = button;
            }
        // Stored even when null, so reselecting the same button after an empty step counts as a
        // change and rebuilds the rows.
        lastSelection = button;
    }

    /// <summary>
    /// Adds one objective row unless the objective is Nothing. Cleared rows get a white icon and
    /// light grey text, uncleared ones a grey icon and darker text. Ids 1 to 3 pick the matching
    /// icon sprite; any other id keeps the prefab's sprite.
    /// </summary>
    void CreateObjective(bool cleared, LevelObjective objective, int id) {
        if (objective == LevelObjective.Nothing) {
            return;
        }

        var canvasGroup = Instantiate(ObjectivePrefab, Vector3.zero, Quaternion.identity, Objectives.transform);
        var icon = canvasGroup.GetComponentInChildren<Image>();
        var text = canvasGroup.GetComponent<TextMeshProUGUI>();
        
        // The localization key is "objective_" followed by the enum member name.
        text.text = Game.Instance.LocalizationManager.GetString("objective_" + objective.ToString());
        icon.color = cleared ? new Color(1, 1, 1, 1) : new Color(0.7f, 0.7f, 0.7f, 1);
        text.color = cleared ? new Color(0.7f, 0.7f, 0.7f, 1) : new Color(0.4f, 0.4f, 0.4f, 1);
        
        if (id == 1) {
            icon.sprite = Game.Instance.Icons.Objective1;
        }
        
        if (id == 2) {
            icon.sprite = Game.Instance.Icons.Objective2;
        }
        
        if (id == 3) {
            icon.sprite = Game.Instance.Icons.Objective3;
        }

        // The clone is activated explicitly, so an inactive ObjectivePrefab can serve as the
        // template.
        canvasGroup.gameObject.SetActive(true);
    }
}
