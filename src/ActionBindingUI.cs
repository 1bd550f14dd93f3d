/*
 * One row of a rebinding screen for a single action and device class. It shows that class's
 * current binding names, and on DoBind it has InControl listen for a new input that replaces the
 * first binding of that class. The listener callbacks refresh the text after each add or
 * rejection. A candidate is refused when its name matches any binding of the menu Back action.
 * Initialize must run before the other methods, because it sets the action they read.
 */
using System.Linq;
using CleverCrow.Fluid.UniqueIds;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ActionBindingUI : MonoBehaviour
{
  public Button Button;
  public TextMeshProUGUI TitleText;
  public TextMeshProUGUI BindingText;
  PlayerAction action;

  InputDeviceClass deviceClass;
  public void Initialize(PlayerAction action, PlayerActionSet actionSet, InputDeviceClass deviceClass)
  {
    this.action = action;
    this.deviceClass = deviceClass;
    TitleText.text = action.Name;
    UpdateBindingText();

    this.action.ListenOptions = new BindingListenOptions();
    action.ListenOptions.IncludeKeys = true;
    // Returning false makes InControl drop the candidate. The listen is also stopped so the row
    // leaves its prompt state.
    action.ListenOptions.OnBindingFound =
        (PlayerAction pa, BindingSource bs) =>
        {
          // Test for bad keybindings
          if (Game.Instance.Controls.MenuActions.Back.Bindings.Any(d => d.Name == bs.Name))
          {
            action.StopListeningForBinding();
            UpdateBindingText();
            return false;
          }
          return true;
        };
    action.ListenOptions.OnBindingAdded =
        (PlayerAction pa, BindingSource bs) =>
        {
          Debug.Log("Bound key : " + pa.Name + " : " + bs.Name);
          UpdateBindingText();
        };
    action.ListenOptions.OnBindingRejected =
        (PlayerAction pa, BindingSource bs, BindingSourceRejectionType rt) =>
        {
          Debug.Log("Rejected: " + pa.Name + " : " + rt.ToString());
          action.StopListeningForBinding();
          UpdateBindingText();
        };
  }

  public void UpdateBindingText()
  {
    // Only bindings of this row's device class are listed, separated by commas. With none, the
    // text becomes empty.
    BindingText.text = string.Join(", ", action.Bindings.Where(b => b.DeviceClass == this.deviceClass).Select(b => b.Name).ToArray());
  }

  /// <summary>
  /// Replaces the first binding of this device class. If there is none, the found binding is null
  /// and the new binding is added instead.
  /// </summary>
  public void DoBind()
  {
    // The placeholder stays until one of the binding callbacks calls UpdateBindingText.
    BindingText.text = "PRESS A KEY";
    BindingSource binding = action.Bindings.ToList().Find(d => d.DeviceClass == this.deviceClass);
    action.ListenForBindingReplacing(binding);
  }
}
