/*
 * Sets a notification's text and icon, resizing the icon image to its sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NotificationUI : MonoBehaviour
{
    public TextMeshProUGUI Text;
    public Image Icon;
    
    public void Initialize(string text, Sprite icon) {
        Icon.sprite = icon;
        Text.text = text;
        Icon.SetNativeSize();
    }
}
