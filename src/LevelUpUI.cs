/*
 * Runs the roguelite level-up choice: ShowUI builds a row of upgrade buttons plus a reroll button
 * and then waits, as a coroutine, until a choice is made. CreateItems draws the options from a
 * seed, and DoReroll pays currency and redraws with the next seed. DoSelectUpgrade equips the pick
 * and ends the wait through the shared added flag. FixedUpdate shows the name and description of
 * whatever is selected.
 */
using System.Collections;
using InControl;
using System.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class LevelUpUI : MonoBehaviour
{
    public Animator Animator;
    public int OptionCount = 3;

    public HorizontalLayoutGroup Options;
    public UpgradeButtonUI ButtonPrefab;

    /// <summary>
    /// Cost of the next reroll; each reroll adds RerollCostIncrease, e.g. 500, then 600, then 700.
    /// </summary>
    public int RerollCost = 500;
    public int RerollCostIncrease = 100;

    public AudioClip SelectClip;

    public Interval DenyInterval;

    public TextMeshProUGUI NameText;
    public TextMeshProUGUI DescriptionText;

    public Button RerollButton;
    public Image RerollImage;
    public TextMeshProUGUI RerollText;

    /// <summary>
    /// Set when a choice is made or nothing can be offered; it ends ShowUI's wait and blocks
    /// further picks.
    /// </summary>
    bool added;
    int seed;

    void CreateItems(int seed)
    {
        // Only upgrades the player does not already hold and that are not hidden can be offered.
        var available = EquippableManager.GetAvailable(EquippableType.Upgrade).Where(e => !Player.Instance.EquippedItems.Contains(e) && e is Upgrade && !e.Hidden).ToList();

        // The reroll button is detached first so DestroyChildren keeps it, then re-attached after
        // the new buttons so it ends up last in the row.
        RerollButton.transform.SetParent(null);
        DestroyUtil.DestroyChildren(Options.transform);

        var random = new XRandom(seed);

        // Shuffles by ordering on a random key from the XRandom built from the seed, and keeps the
        // first OptionCount; fewer remain if fewer are available.
        var choices = available.OrderBy(u => random.Int()).Take(OptionCount).ToList();

        // Adds one weapon other than the one currently held as an extra option.
        if (Player.Instance.LevelUpChooseWeapons)
        {
            var weaponChoice = EquippableManager.GetAvailable(EquippableType.Weapon).Where(e => Player.Instance.AttackAction.Weapon != e && e is Weapon).OrderBy(e => random.Int()).First();
            choices.Add(weaponChoice);
        }

        Selectable lastButton = null;

        foreach (var e in choices)
        {
            var button = Instantiate(ButtonPrefab, Vector3.zero, Quaternion.identity, Options.transform);
            button.Initialize(e, this);

            if (lastButton != null)
            {
                // Links each button to the previous one so left and right navigation runs through
                // the row, with the reroll button linked at the end.
                UIUtils.SetupNavigationHorizontal(lastButton, button.GetComponent<Selectable>());
            }

            lastButton = button.GetComponent<Selectable>();
        }

        RerollButton.transform.SetParent(Options.transform);

        UpdateRerollButton();

        // With every upgrade held or hidden and no weapon choice there is nothing to pick, so the
        // level-up ends at once.
        if (lastButton == null)
        {
            added = true;
            return;
        }

        UIUtils.SetupNavigationHorizontal(lastButton, RerollButton);
        LayoutRebuilder.MarkLayoutForRebuild(transform.GetComponent<RectTransform>());

        lastButton.Select();
    }

    void UpdateRerollButton()
    {
        RerollText.text = "-" + RerollCost;

        RerollButton.interactable = RerollCost <= Player.Instance.Currency.Amount;
        RerollImage.color = RerollButton.interactable ? Color.white : new Color(1, 1, 1, 0.5f);
        RerollText.color = RerollButton.interactable ? Color.white : new Color(0.45f, 0.45f, 0.45f, 1);

        // Moves selection off the reroll button to the first option once the reroll can no longer
        // be paid for.
        if (RerollCost > Player.Instance.Currency.Amount && Game.Instance.EventSystem.currentSelectedGameObject == RerollButton.gameObject)
        {
            Game.Instance.EventSystem.SetSelectedGameObject(Options.transform.GetChild(0).gameObject);
        }
    }

    public void DoReroll()
    {
        if (RerollCost > Player.Instance.Currency.Amount)
            return;

        Player.Instance.Currency.Spend(RerollCost);

        AnalyticsEvent.Custom("Roguelite Reroll");

        seed++;
        RerollCost += RerollCostIncrease;

        CreateItems(seed);
    }

    public IEnumerator ShowUI(int seed)
    {
        Debug.Log("Show Upgrade UI");

        added = false;
        this.seed = seed;

        CreateItems(seed);

        // DenyInterval must be Ready before DoSelectUpgrade accepts a pick, so presses made just
        // as the panel appears are ignored.
        DenyInterval.Reset();
        Animator.SetTrigger("Show");

        while (!added)
            yield return new WaitForEndOfFrame();
    }

    public void DoSelectUpgrade(Equippable upgrade)
    {
        if (added || !DenyInterval.Ready)
            return;

        // Spends one upgrade point per pick.
        Player.Instance.Experience.UpgradePoints--;

        upgrade.Equip(Player.Instance);
        Animator.SetTrigger("Hide");

        AnalyticsEvent.Custom("Roguelite Level Up", new Dictionary<string, object> { { upgrade.Id, 0 } });

        SoundManager.PlayAtPosition(Player.Instance.transform.position, SelectClip);

        added = true;
    }

    void FixedUpdate()
    {
        if (added || Game.Instance.EventSystem.currentSelectedGameObject == null)
            return;

        if (Game.Instance.EventSystem.currentSelectedGameObject == RerollButton.gameObject)
        {
            NameText.text = Game.Instance.LocalizationManager.GetString("arcade_level_up_reroll");
            DescriptionText.text = "";

            return;
        }

        // A selected object without an UpgradeButtonUI leaves the texts as they were.
        var upgradeButton = Game.Instance.EventSystem.currentSelectedGameObject.GetComponent<UpgradeButtonUI>();
        if (upgradeButton == null)
            return;

        NameText.text = Game.Instance.LocalizationManager.GetString(upgradeButton.Upgrade.Id);
        DescriptionText.text = Game.Instance.LocalizationManager.GetString(upgradeButton.Upgrade.Id + "_description");
    }
}
