/*
 * Once the player exists, adds an icon for each visible equipped item and for each later Equipped
 * event. The icon row fades in while the game is paused or no player exists, and fades out
 * otherwise.
 */
using Chronos;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeIconsUI : MonoBehaviour
{
    public Image IconPrefab;
    public RectTransform Container;
    public CanvasGroup CanvasGroup;
    public Timeline Timeline;

    private void Start()
    {
        WaitForPlayer.Wait(player =>
        {
            foreach (var equippable in player.EquippedItems)
            {
                CreateIcon(equippable);
            }

            player.Equipped += (p, equippable) => CreateIcon(equippable);
        });
    }

    private void FixedUpdate()
    {
        CanvasGroup.alpha = Mathf.Lerp(CanvasGroup.alpha, Game.Instance.Paused || Player.Instance == null ? 1 : 0, Timeline.fixedDeltaTime * 10);
    }

    private void CreateIcon(Equippable equippable)
    {
        // Hidden equippables get no icon.
        if (equippable.Hidden)
        {
            return;
        }

        var icon = Instantiate(IconPrefab, Vector3.zero, Quaternion.identity, Container);

        icon.sprite = equippable.Icon;
    }
}
