using System.Linq;
using UnityEngine;

/// <summary>
/// The screen's palette and fade. There is no renderer here: it keeps the palette and the fade
/// that the code sets and reads back. Once the Options store loads, and whenever it is saved, the
/// theme chosen there is applied.
/// </summary>
public class ColorReduction : StoreConsumer<Options>
{
    private const string AutoScheme = "Auto";

    public float Fade;

    /// <summary>
    /// The current palette; entry 2 is the text colour.
    /// </summary>
    public Color[] Colors = { Color.black, new Color(0.33f, 0.33f, 0.33f), new Color(0.67f, 0.67f, 0.67f), Color.white };

    public bool Auto { get; private set; } = true;

    public event ColorsChangedHandler Changed;

    public void SetColors(Color[] colors)
    {
        Colors = colors;
    }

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
