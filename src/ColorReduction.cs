using System.Linq;
using UnityEngine;

/// <summary>
/// The screen's palette and fade. There is no renderer here: it keeps the palette and the fade
/// that the code sets and reads back. Once the Options store loads, and whenever it is saved, the
/// theme chosen there is applied.
/// </summary>
public class ColorReduction : StoreConsumer<Options>
{
    /// <summary>
    /// The name of the ColorScheme that stands for "follow the level": with it, or with a theme
    /// that is not found, Auto is true.
    /// </summary>
    private const string AutoScheme = "Auto";

    /// <summary>
    /// 0 shows the picture, 1 is fully faded.
    /// </summary>
    public float Fade;

    /// <summary>
    /// The current palette; entry 2 is the text colour.
    /// </summary>
    public Color[] Colors = { Color.black, new Color(0.33f, 0.33f, 0.33f), new Color(0.67f, 0.67f, 0.67f), Color.white };

    /// <summary>
    /// True while levels and the map choose the palette; false while the player's theme holds.
    /// </summary>
    public bool Auto { get; private set; } = true;

    /// <summary>
    /// Raised when the theme is applied, so that levels can set their own palette again.
    /// </summary>
    public event ColorsChangedHandler Changed;

    public void SetColors(Color[] colors)
    {
        Colors = colors;
    }

    /// <summary>
    /// Applies options.ColorScheme: the ColorScheme of that name sets the palette and turns Auto
    /// off, while "Auto" or a name that is not found turns Auto on.
    /// </summary>
    public void SetThemeFromOptions(Options options)
    {
        var scheme = FindObjectsOfType<ColorScheme>().FirstOrDefault(d => d.Name == options.ColorScheme);
        Auto = scheme == null || scheme.Name == AutoScheme;
        if (!Auto)
        {
            SetColors(scheme.Colors);
        }
        Changed?.Invoke();
    }

    public override void InitializeStore(Options options)
    {
        SetThemeFromOptions(options);
        // The options menu only stores and saves the choice; it takes effect here.
        options.BeforeSaving += (s, e) => SetThemeFromOptions(options);
    }
}
