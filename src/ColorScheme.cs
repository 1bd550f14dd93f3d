using UnityEngine;

/// <summary>
/// A named palette that levels, the map and the options' theme list pass to ColorReduction.
/// Entry 2 is the text colour; at least 4 entries.
/// </summary>
public class ColorScheme : MonoBehaviour
{
    public string Name;
    public Color[] Colors = new Color[4];
}
