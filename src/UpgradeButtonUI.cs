/*
 * Shows one upgrade choice's icon and passes the pick on to the level-up UI given to Initialize.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButtonUI : MonoBehaviour
{
    public Image Icon;
    public Equippable Upgrade;
    private LevelUpUI levelUpUI;

    public void Initialize(Equippable upgrade, LevelUpUI levelUpUI)
    {
        Upgrade = upgrade;
        this.levelUpUI = levelUpUI;
        Icon.sprite = upgrade.Icon;
    }

    public void DoSelectUpgrade()
    {
        // Before Initialize supplies an owner, selecting does nothing.
        if (levelUpUI != null)
        {
            levelUpUI.DoSelectUpgrade(Upgrade);
        }
    }
}
