using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One segment of a SegmentedBarUI, which colours, fills and scales it.
/// </summary>
public class SegmentedBarSegmentUI : MonoBehaviour
{
    public Image Bar;

    /// <summary>
    /// Optional fill of a partly full segment.
    /// </summary>
    public Slider Slider;

    public RectTransform rectTransform
    {
        get { return transform as RectTransform; }
    }
}
