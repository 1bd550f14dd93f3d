/*
 * Eases a slider toward the fraction Value / Max and flashes the bar in HilightColor on each
 * change. The bar then fades back to its starting color, or to clear once the value is below a
 * tenth of Max (for example 9 of 100).
 */
using UnityEngine;
using UnityEngine.UI;

public class ValueSliderUI : MonoBehaviour
{
    public Color HilightColor = Color.white;
    public float HilightSmooth = 3;
    public float ValueSmooth = 10;
    public Slider Slider;
    public ValueContainer Value;
    public Image Bar;

    private Color baseColor;
    private float valueDestination;

    private void Start()
    {
        // Without a value container, both Start and Update do nothing.
        if (Value == null)
        {
            return;
        }
        valueDestination = Value.Value / Value.Max;

        Value.Changed += (c, ov) =>
        {
            valueDestination = Value.Value / Value.Max;
            Bar.color = HilightColor;
        };

        baseColor = Bar.color;
    }

    private void Update()
    {
        if(Value == null)
        {
            return;
        }
        Slider.value = Mathf.Lerp(Slider.value, valueDestination,Time.deltaTime * ValueSmooth);
        Bar.color = Color.Lerp(Bar.color, Value.Value < Value.Max / 10 ? Color.clear : baseColor, Time.deltaTime * HilightSmooth);
    }
}
