/*
 * Shows a value container's text and refreshes it on each change with a HilightColor flash, which
 * Update eases back to the starting color.
 */
using UnityEngine;
using UnityEngine.UI;

public class ValueTextUI : MonoBehaviour
{
    public Color HilightColor = Color.white;
    public float HilightSmooth = 3;
    public ValueContainer Value;
    public Text Text;

    private Color baseColor;

    private void Start()
    {
        Text.text = Value.GetText();

        Value.Changed += (c, ov) =>
        {
            Text.text = Value.GetText();
            Text.color = HilightColor;
        };

        // The starting color is read here, before any change can tint the text.
        baseColor = Text.color;
    }

    private void Update()
    {
        Text.color = Color.Lerp(Text.color, baseColor, Time.deltaTime * HilightSmooth);
    }
}
