/*
 * On each physics step, shows the player's weapon icon and its cooldown. When the Interval is
 * Ready, the icon is full white with an empty background; otherwise it is dimmed, with the
 * background filled to the elapsed fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponIconUI : MonoBehaviour
{
    public Image Image;
    public Image BackgroundImage;

    public void FixedUpdate()
    {
        if (Player.Instance == null || Player.Instance.AttackAction.Weapon == null)
        {
            return;
        }

        var weapon = Player.Instance.AttackAction.Weapon;

        Image.sprite = weapon.Icon;

        if (weapon.Interval.Ready)
        {
            Image.color = Color.white;
            BackgroundImage.fillAmount = 0;
        }
        else
        {
            // Multiplying a Color by 0.8 also scales alpha, so the icon turns slightly transparent
            // as well as darker.
            Image.color = Color.white * 0.8f;
            BackgroundImage.fillAmount = weapon.Interval.Fraction;
        }
    }
}
