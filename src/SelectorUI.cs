using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Reports which selector changed, its key, and the new value boxed as object.
/// </summary>
public delegate void SelectorUIHandler(SelectorUI selector, string key, object value);

/// <summary>
/// A selectable control that steps through a list of named values when moved left or right while
/// selected, showing its key and the chosen name.
/// </summary>
public class SelectorUI : Selectable
{
    public Text Text;

    /// <summary>
    /// Raised with this selector, its key and the new value whenever the choice changes.
    /// </summary>
    public event SelectorUIHandler Changed;

    private string key;
    private List<KeyValuePair<string, object>> options;
    private int index;

    /// <summary>
    /// The chosen value, as given to Initialize.
    /// </summary>
    public object Selected
    {
        get { return options[index].Value; }
    }

    /// <summary>
    /// Sets the key and the options (display name to value, in the dictionary's order) and chooses
    /// the one at selectedIndex.
    /// </summary>
    public void Initialize(string key, Dictionary<string, object> options, int selectedIndex)
    {
        this.key = key;
        this.options = options.ToList();
        index = selectedIndex;
        UpdateText();
    }

    /// <summary>
    /// Moves the choice by step, wrapping round at either end, and raises Changed.
    /// </summary>
    private void Change(int step)
    {
        index = ((index + step) % options.Count + options.Count) % options.Count;
        UpdateText();
        Changed?.Invoke(this, key, Selected);
    }

    private void UpdateText()
    {
        Text.text = key + ": " + options[index].Key;
    }

    /// <summary>
    /// Left and right step the choice; up and down move the selection as usual.
    /// </summary>
    public override void OnMove(AxisEventData eventData)
    {
        if (eventData.moveDir == MoveDirection.Left)
        {
            Change(-1);
        }
        else if (eventData.moveDir == MoveDirection.Right)
        {
            Change(1);
        }
        else
        {
            base.OnMove(eventData);
        }
    }
}
