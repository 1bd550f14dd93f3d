/*
 * Debug panel for spawning enemies or currency on demand. Start fills the type, count and method
 * selectors and wires the spawn button, whose handler reads the current selections. Spawned
 * objects go into a list that Update prunes and counts. Back toggles the panel together with game
 * pause, and once the player exists it is given ultimate power every second.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugSpawnUI : MonoBehaviour
{
    public SelectorUI TypeSelector = null;
    public SelectorUI CountSelector = null;
    public SelectorUI MethodSelector = null;
    public Button SpawnButton = null;
    public Enemy[] Enemies;

    // Components
    public CanvasGroup CanvasGroup = null;
    public Text CountText = null;

    // Parameters
    public LevelSpawnInterpreter LevelSpawnInterpreter = null;
    public SpawnPoint CurrencyPoint = null;

    // Privates
    private List<GameObject> spawned = new List<GameObject>();
    /// <summary>
    /// The last panel control that had focus, restored when the panel reopens.
    /// </summary>
    private GameObject selected;
    private int spawnCount = 0;
    private Player player;

    void Start()
    {
        GetComponent<Canvas>().worldCamera = Game.Instance.GameCamera;

        XRandom random = new XRandom(0);
        var typeOptions = new Dictionary<string, object>();
        // "Currency" maps to this component rather than an Enemy, and the handler treats any
        // selection without an Enemy component as currency. Dictionary.Add throws if two enemy
        // objects share a name or one is named "Currency".
        typeOptions.Add("Currency", this);
        foreach (var enemy in Enemies)
        {
            typeOptions.Add(enemy.gameObject.name, enemy);
        }
        TypeSelector.Initialize("Type", typeOptions, 0);

        var countOptions = new Dictionary<string, object>();
        countOptions.Add("1", 1);
        countOptions.Add("5", 5);
        countOptions.Add("10", 10);
        countOptions.Add("25", 25);
        countOptions.Add("50", 50);
        countOptions.Add("100", 100);
        CountSelector.Initialize("Count", countOptions, 0);

        var methodOptions = new Dictionary<string, object>();
        methodOptions.Add("Pool", "pool");
        methodOptions.Add("Instantiate", "instantiate");
        MethodSelector.Initialize("Method", methodOptions, 0);

        // Spawn points are collected once here, so points created later are never used.
        var spawnPoints = FindObjectsOfType<SpawnPoint>();
        
        SpawnButton.onClick.AddListener(delegate
        {
            Enemy enemy = ((MonoBehaviour)TypeSelector.Selected).GetComponent<Enemy>();
            Debug.Log("Spawning " + TypeSelector.Selected + " x" + (int)CountSelector.Selected);
            if (enemy != null)
            {
                for (int i = 0; i < (int)CountSelector.Selected; i++)
                {
                    // When "Pool" is chosen, the pool is looked up for each spawn; otherwise a new
                    // copy is instantiated.
                    var pool = (string)MethodSelector.Selected == "pool" ? ObjectPoolManager.GetPool(enemy) : null;

                    spawnCount++;
                    SpawnPoint spawn = random.Item(spawnPoints);
                    Enemy e = pool != null ? (Enemy)pool.Instantiate(spawn.transform.position, Quaternion.identity)
                        : Instantiate(enemy, spawn.transform.position, Quaternion.identity);
                    LevelSpawnInterpreter.RegisterEnemy(e);
                    // spawnCount goes back down when this enemy dies.
                    e.Health.Death += delegate { spawnCount--; };
                    e.Respawn();
                    spawned.Add(e.gameObject);
                }
            }
            else
            {
                var gemSpawner = FindObjectOfType<GemSpawner>();
                if ((string)MethodSelector.Selected == "pool")
                {
                    gemSpawner.Spawn(CurrencyPoint.transform.position, new Vector2(), (int)CountSelector.Selected);
                }
                else
                {
                    for (int i = 0; i < (int)CountSelector.Selected; i++)
                    {
                        // A random direction scaled by a random length, so gems land up to three
                        // units from CurrencyPoint and are pushed along the same vector.
                        Vector2 v = new Vector2(random.Float(), random.Float()).normalized * random.Float();
                        var gem = Instantiate(random.Float() < gemSpawner.BigChance ? gemSpawner.Config.BigGem : gemSpawner.Config.SmallGem,
                            (Vector2)CurrencyPoint.transform.position + v * 3, Quaternion.identity).GetComponent<CurrencyPickup>();
                        gem.GetComponent<Rigidbody2D>().AddForce(v * gemSpawner.Config.RandomForce);
                        spawned.Add(gem.gameObject);
                    }
                }
            }
        });

        selected = TypeSelector.gameObject;
        Game.Instance.EventSystem.SetSelectedGameObject(TypeSelector.gameObject);

        // Flipping the inspector value at start means a panel set interactable in the scene starts
        // hidden, and the reverse.
        CanvasGroup.interactable = !CanvasGroup.interactable;
        CanvasGroup.alpha = CanvasGroup.interactable ? 1 : 0;
        FindObjectOfType<PerformanceMonitorUI>().Level = PerformanceMonitorUILevel.History;
        WaitForPlayer.Wait(delegate(Player player)
        {
            this.player = player;
            // Power is added every second from the moment the player is known.
            InvokeRepeating("AddPower", 0.0f, 1.0f);
        });
    }

    private void AddPower()
    {
        if (player != null)
            player.UltimatePower.AddPower(9999, true);
    }

    void Update()
    {
        // Drops destroyed objects and also deactivated ones, such as enemies returned to a pool.
        spawned.RemoveAll(d => d == null || !d.activeSelf);
        CountText.text = spawned.Count.ToString();

        if (Game.Instance.Controls.MenuActions.Back.WasPressed)
        {
            CanvasGroup.interactable = !CanvasGroup.interactable;
            CanvasGroup.alpha = CanvasGroup.interactable ? 1 : 0;
            // The game stays paused for as long as the panel is open.
            Game.Instance.Paused = CanvasGroup.interactable;
            if (CanvasGroup.interactable)
            {
                Game.Instance.EventSystem.SetSelectedGameObject(selected);
            }
        }

        // Only focus inside this panel is remembered.
        if (Game.Instance.EventSystem.currentSelectedGameObject != null && Game.Instance.EventSystem.currentSelectedGameObject.transform.IsChildOf(transform))
        {
            selected = Game.Instance.EventSystem.currentSelectedGameObject;
        }
    }

}
