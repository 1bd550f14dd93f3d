/*
 * Shows the platform's display name, polling every second from one second after start and skipping
 * polls until the platform exists and is initialized.
 */
using TMPro;
using UnityEngine;

public class AccountNameUI : MonoBehaviour
{
    public TextMeshProUGUI Text;

    void Start()
    {
        InvokeRepeating("UpdateUI", 1f, 1f);
    }

    void UpdateUI()
    {
        if (Game.Instance.Platform != null && Game.Instance.Platform.Initialized)
        {
            Text.text = Game.Instance.Platform.GetDisplayName();
        }
    }
}
