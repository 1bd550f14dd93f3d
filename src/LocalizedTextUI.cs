using TMPro;
using UnityEngine;

/// <summary>
/// Shows the localized text of Key, followed by Suffix, in the TextMeshProUGUI on its object, and
/// shows it again whenever the language changes. An empty key shows only the suffix; a key with no
/// entry in the table shows the key itself.
/// </summary>
public class LocalizedTextUI : MonoBehaviour
{
    /// <summary>
    /// Setting it directly does not redraw; call OnLanguageChanged or use SetKey.
    /// </summary>
    public string Key = "";
    public string Suffix = "";

    private TextMeshProUGUI text;

    void Start()
    {
        Game.Instance.LocalizationManager.RegisterChangeFunction(OnLanguageChanged);
    }

    void OnDestroy()
    {
        if (Game.Instance != null)
        {
            Game.Instance.LocalizationManager.LanguageChanged -= OnLanguageChanged;
        }
    }

    public void SetKey(string key)
    {
        Key = key;
        OnLanguageChanged();
    }

    public void OnLanguageChanged()
    {
        if (text == null)
        {
            text = GetComponent<TextMeshProUGUI>();
        }
        text.text = Game.Instance.LocalizationManager.GetString(Key) + Suffix;
    }
}
