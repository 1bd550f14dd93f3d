using System.Collections.Generic;
using System.Linq;
using InControl;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// The game's text in the current language. Each language is a string table (a TextAsset with one
/// "key&lt;TAB&gt;text" line per string; "\n" in a text is a line break, lines without a tab are
/// skipped). An unknown key gives the key itself. Tips are the keys "tip_&lt;category&gt;_..." .
/// </summary>
public class LocalizationManager : SerializedMonoBehaviour
{
    public Dictionary<string, TextAsset> Languages = new Dictionary<string, TextAsset>();

    public event LanguageChangeHandler LanguageChanged;

    private Dictionary<string, string> strings;

    private Dictionary<string, string> Strings
    {
        get
        {
            if (strings == null)
            {
                strings = Parse(Languages.Values.First());
            }
            return strings;
        }
    }

    private static Dictionary<string, string> Parse(TextAsset table)
    {
        var result = new Dictionary<string, string>();
        foreach (var line in table.text.Split('\n'))
        {
            int tab = line.IndexOf('\t');
            if (tab > 0)
            {
                result[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
        }
        return result;
    }

    public string GetString(string key)
    {
        return Strings.TryGetValue(key, out var text) ? text : key;
    }

    /// <summary>
    /// The text with $0, $1, ... replaced by the arguments in order.
    /// </summary>
    public string GetString(string key, params object[] args)
    {
        var text = GetString(key);
        // From the last so that $1 does not take the start of $10.
        for (int i = args.Length - 1; i >= 0; i--)
        {
            text = text.Replace("$" + i, args[i]?.ToString());
        }
        return text;
    }

    /// <summary>
    /// The binding text of a token "$key_" + action set prefix ("player_", or "menu_" ...) + action
    /// name: the names of that action's current bindings on the device class (controller buttons
    /// or keyboard keys), joined by ", "; empty when it has none.
    /// </summary>
    public string GetKeyText(string key, InputDeviceClass deviceClass)
    {
        var token = key.Substring("$key_".Length);
        var controls = Game.Instance.Controls;
        PlayerActionSet set = token.StartsWith("menu") ? controls.MenuActions : controls.PlayerActions;
        var name = token.Substring(token.IndexOf('_') + 1);
        var action = set.Actions.FirstOrDefault(a => a.Name == name);
        if (action == null)
        {
            return "";
        }
        var names = action.Bindings
            .Where(b => deviceClass == InputDeviceClass.Controller ? b is DeviceBindingSource : b is KeyBindingSource)
            .Select(b => b.Name);
        return string.Join(", ", names);
    }

    public string RandomTip(string category)
    {
        var prefix = "tip_" + category + "_";
        var tips = Strings.Where(d => d.Key.StartsWith(prefix)).Select(d => d.Value).ToList();
        return tips.Count > 0 ? RandomUtil.Item(tips) : "";
    }

    public void SetLanguage(string language)
    {
        strings = Parse(Languages[language]);
        LanguageChanged?.Invoke();
    }

    public void SelectLanguage(Options options)
    {
        if (options.Language != "Auto" && Languages.ContainsKey(options.Language))
        {
            return;
        }
        var system = Application.systemLanguage.ToString();
        options.Language = Languages.ContainsKey(system) ? system
            : Languages.ContainsKey("English") ? "English"
            : Languages.Keys.First();
    }

    public void RegisterChangeFunction(LanguageChangeHandler handler)
    {
        LanguageChanged += handler;
        handler();
    }
}
