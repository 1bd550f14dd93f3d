/*
 * Drives one node on the level map: whether it can be entered, how it and the lines to its
 * neighbours look, and entering its scene. Awake puts the node in a locked look. Initialize then
 * reads the node's save data, links the neighbours named by its LevelObject from the grid and
 * unlocks them if this level is cleared. FixedUpdate redraws each step from the Cleared and
 * interactable state of the node and its neighbours. Submit or a double click stores the chosen
 * level in the Save and loads the matching scene.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelButtonUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, ISubmitHandler, IPointerClickHandler
{
    public LevelObject LevelObject;

    /// <summary>
    /// Read by neighbouring buttons in UpdateConnections, so a cleared level changes the look of
    /// the nodes next to it.
    /// </summary>
    public bool Cleared;

    public Button Button;
    public Image Image;

    public Transform PresentEffect;

    public Image BackgroundImage;
    public Image ClearedImage;
    public Image Objective1Image;
    public Image Objective2Image;
    public Image Objective3Image;

    public Sprite LockedSprite;
    public Sprite UnlockedSprite;
    public Sprite SelectedSprite;

    public LevelButtonUI ConnectedButtonUp;
    public LevelButtonUI ConnectedButtonDown;
    public LevelButtonUI ConnectedButtonLeft;
    public LevelButtonUI ConnectedButtonRight;

    public Image ConnectionImageUp;
    public Image ConnectionImageDown;
    public Image ConnectionImageLeft;
    public Image ConnectionImageRight;

    public Sprite HorizontalConnectionLocked;
    public Sprite HorizontalConnectionUnlocked;
    public Sprite VerticalConnectionLocked;
    public Sprite VerticalConnectionUnlocked;

    Save save;
    LevelSaveData levelSaveData;

    /// <summary>
    /// Starts every node locked with all marks hidden; Initialize and EnableLevel then turn on only
    /// what the save allows.
    /// </summary>
    void Awake()
    {
        Button.interactable = false;

        ConnectionImageUp.sprite = VerticalConnectionLocked;
        ConnectionImageDown.sprite = VerticalConnectionLocked;
        ConnectionImageLeft.sprite = HorizontalConnectionLocked;
        ConnectionImageRight.sprite = HorizontalConnectionLocked;

        if (ClearedImage != null)
            ClearedImage.enabled = false;

        if (Objective1Image != null)
            Objective1Image.enabled = false;

        if (Objective2Image != null)
            Objective2Image.enabled = false;

        if (Objective3Image != null)
            Objective3Image.enabled = false;
    }

    /// <summary>
    /// Counts directly linked neighbours that are cleared. A line between two nodes gets its
    /// unlocked sprite only when both buttons are interactable, and a missing neighbour hides that
    /// line. E.g. a cleared neighbour above and an uncleared one to the right return 1.
    /// </summary>
    int UpdateConnections()
    {
        int unlocked = 0;

        if (ConnectedButtonUp != null)
        {
            unlocked += ConnectedButtonUp.Cleared ? 1 : 0;
            ConnectionImageUp.sprite = ConnectedButtonUp.Button.interactable && Button.interactable ? VerticalConnectionUnlocked : VerticalConnectionLocked;
            ConnectionImageUp.enabled = true;
        }
        else
        {
            ConnectionImageUp.enabled = false;
        }

        if (ConnectedButtonDown != null)
        {
            unlocked += ConnectedButtonDown.Cleared ? 1 : 0;
            ConnectionImageDown.sprite = ConnectedButtonDown.Button.interactable && Button.interactable ? VerticalConnectionUnlocked : VerticalConnectionLocked;
            ConnectionImageDown.enabled = true;
        }
        else
        {
            ConnectionImageDown.enabled = false;
        }

        if (ConnectedButtonLeft != null)
        {
            unlocked += ConnectedButtonLeft.Cleared ? 1 : 0;
            ConnectionImageLeft.sprite = ConnectedButtonLeft.Button.interactable && Button.interactable ? HorizontalConnectionUnlocked : HorizontalConnectionLocked;
            ConnectionImageLeft.enabled = true;
        }
        else
        {
            ConnectionImageLeft.enabled = false;
        }

        if (ConnectedButtonRight != null)
        {
            unlocked += ConnectedButtonRight.Cleared ? 1 : 0;
            ConnectionImageRight.sprite = ConnectedButtonRight.Button.interactable && Button.interactable ? HorizontalConnectionUnlocked : HorizontalConnectionLocked;
            ConnectionImageRight.enabled = true;
        }
        else
        {
            ConnectionImageRight.enabled = false;
        }

        return unlocked;
    }

    private void FixedUpdate()
    {
        int unlocked = UpdateConnections();

        if (ClearedImage != null)
            ClearedImage.enabled = Cleared;

        if (BackgroundImage != null)
            BackgroundImage.enabled = Button.interactable;

        // Selection wins over the other looks; otherwise the node shows unlocked only when at
        // least one neighbour is cleared, not when this node itself is.
        if (Game.Instance.EventSystem.currentSelectedGameObject == gameObject)
        {
            Image.sprite = SelectedSprite;
        }
        else if (unlocked > 0)
        {
            Image.sprite = UnlockedSprite;
        }
        else
        {
            Image.sprite = LockedSprite;
        }
    }

    /// <summary>
    /// Expects the grid to be filled before any button is initialized, and each flagged connection
    /// to point inside the grid: Up reads y - 1, Down y + 1, Left x - 1 and Right x + 1.
    /// </summary>
    public void Initialize(Save s, LevelButtonUI[,] grid)
    {
        save = s;

        Image.sprite = LockedSprite;

        if (s.CurrentLevel == LevelObject.Scene)
        {
            Game.Instance.EventSystem.SetSelectedGameObject(gameObject);
        }

        // A node without a scene keeps the Cleared value set on the component and stays
        // non-interactable unless a neighbour enables it.
        if (LevelObject.Scene != null)
        {
            levelSaveData = s.GetOrCreateSaveData(LevelObject.Scene);

            Cleared = levelSaveData.Cleared;
            if (levelSaveData.Available)
                Button.interactable = true;

            if (Objective1Image != null)
                Objective1Image.enabled = levelSaveData.Objective1Cleared;
            
            if (Objective2Image != null)
                Objective2Image.enabled = levelSaveData.Objective2Cleared;
            
            if (Objective3Image != null)
                Objective3Image.enabled = levelSaveData.Objective3Cleared;
        }

        // A cleared level unlocks itself and each connected neighbour, which is how progress
        // spreads one step along the map.
        if (Cleared)
            EnableLevel(s);

        if (LevelObject.ConnectionUp)
        {
            ConnectedButtonUp = grid[LevelObject.Position.x, LevelObject.Position.y - 1];

            if (Cleared)
                ConnectedButtonUp.EnableLevel(s);
        }
        else
        {
            ConnectionImageUp.enabled = false;
        }

        if (LevelObject.ConnectionDown)
        {
            ConnectedButtonDown = grid[LevelObject.Position.x, LevelObject.Position.y + 1];

            if (Cleared)
                ConnectedButtonDown.EnableLevel(s);
        }
        else
        {
            ConnectionImageDown.enabled = false;
        }

        if (LevelObject.ConnectionLeft)
        {
            ConnectedButtonLeft = grid[LevelObject.Position.x - 1, LevelObject.Position.y];

            if (Cleared)
                ConnectedButtonLeft.EnableLevel(s);
        }
        else
        {
            ConnectionImageLeft.enabled = false;
        }

        if (LevelObject.ConnectionRight)
        {
            ConnectedButtonRight = grid[LevelObject.Position.x + 1, LevelObject.Position.y];

            if (Cleared)
                ConnectedButtonRight.EnableLevel(s);
        }
        else
        {
            ConnectionImageRight.enabled = false;
        }

        // Moving a boss node to the end of its parent's children draws it above its siblings in
        // the UI.
        if (LevelObject.Type == LevelObjectType.Boss)
            transform.SetAsLastSibling();
    }

    /// <summary>
    /// May be called several times for the same node from different cleared neighbours; the
    /// Presented flag in the save data makes the reveal effect spawn only the first time.
    /// </summary>
    public void EnableLevel(Save save)
    {
        Button.interactable = true;

        var saveData = save.GetOrCreateSaveData(LevelObject.Scene);
        if (!saveData.Presented)
        {
            saveData.Presented = true;
            // Spawned under the parent rather than under this button, at this button's position.
            Instantiate(PresentEffect, transform.position, Quaternion.identity, transform.parent);
        }
    }

    void EnterLevel()
    {
        SoundManager.PlayAtPosition(Game.Instance.GameCamera.transform.position, Game.Instance.Sounds.Confirm, Game.Instance.Sounds.ConfirmVolume);

        // For a teleporter the first character of the scene name is dropped before it is stored as
        // the current level, and the Map scene is loaded instead of the level.
        if (LevelObject.Type == LevelObjectType.Teleporter)
        {
            save.CurrentLevel = LevelObject.Scene.Substring(1);
            save.Save(delegate { });

            Game.Instance.FadeThenLoadScene("Map");
            return;
        }

        save.CurrentLevel = LevelObject.Scene;
        save.Save(delegate { });

        // Shop nodes load the Shop scene, nodes with EquipScreen set load the Equip scene, and all
        // others load their own scene, after the current level has been saved.
        Game.Instance.FadeThenLoadScene((LevelObject.Type == LevelObjectType.Shop) ? "Shop" : LevelObject.EquipScreen ? "Equip" : LevelObject.Scene);
    }

    private bool mouseDown;

    public void OnPointerDown(PointerEventData eventData)
    {
        mouseDown = true;
        Debug.Log($"MS {mouseDown}");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        mouseDown = false;
        Debug.Log($"MS {mouseDown}");
    }

    public void OnSubmit(BaseEventData eventData)
    {
        EnterLevel();
    }

    /// <summary>
    /// The mouse needs a double click, while OnSubmit from keyboard or gamepad enters at once.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.clickCount > 1)
        {
            EnterLevel();
        }
    }
}
