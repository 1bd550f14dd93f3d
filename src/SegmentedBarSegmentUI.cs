using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One segment of a SegmentedBarUI, which colours, fills and scales it.
/// </summary>
public class SegmentedBarSegmentUI : MonoBehaviour
{
    public Image Bar;

    public Slider Slider;

    public RectTransform rectTransform
    {
        get { return transform as RectTransform; }
    }
}
