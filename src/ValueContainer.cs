/*
 * Holds a float clamped to 0..Max. Every set raises Changed with the previous value, even when the
 * value did not change. Start resets it to Initial, clamped.
 */
using UnityEngine;

public delegate void ValueChanged(ValueContainer container, float oldValue);

public class ValueContainer : MonoBehaviour
{
    public float Max = 10;
    public float Initial = 10;

    [SerializeField]
    protected float _value = 10;

    public float Value
    {
        get { return _value; }
        set { SetValue(value); }
    }

    public event ValueChanged Changed;

    public virtual void Start()
    {
        // This writes the field directly, so no Changed event fires for the starting value.
        _value = Mathf.Clamp(this.Initial, 0f, Max);
    }

    public virtual void SetValue(float value)
    {
        var oldValue = _value;
        // With Max 10, setting 12 stores 10 and setting -3 stores 0.
        _value = Mathf.Clamp(value, 0f, Max);

        if (Changed != null)
        {
            Changed(this, oldValue);
        }
    }

    public virtual string GetText()
    {
        return Value.ToString();
    }
}
