/*
 * Options page that rebuilds one ActionBindingUI row per gameplay action, filtered to DeviceClass,
 * each time it is shown, then gives focus to a selectable under it. Hiding the page cancels every
 * pending rebind listen. Reset restores the default bindings, saves them, then rebuilds the rows.
 */
using CleverCrow.Fluid.UniqueIds;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ActionSetBindingUI : OptionsGroupUI
{
    public InputDeviceClass DeviceClass = InputDeviceClass.Keyboard;
    public ActionBindingUI BindingPrefab;
    public RectTransform Container;
    public Button BackButton;
    public Button ResetButton;
    void CreateUI()
    {
        foreach (ActionBindingUI row in Container.GetComponentsInChildren<ActionBindingUI>())
        {
            // DestroyImmediate removes old rows at once, so the selectable lookup and navigation
            // setup below see only the new rows.
            DestroyImmediate(row.gameObject);
        }

        PlayerActions actionSet = Game.Instance.Controls.PlayerActions;
        int ii = 0;
        foreach (PlayerAction action in actionSet.Actions)
        {
            ActionBindingUI actionUI = Instantiate(this.BindingPrefab, Vector3.zero, Quaternion.identity, this.Container);
            actionUI.Initialize(action, actionSet, this.DeviceClass);
            // Rows start at sibling index 1, so whatever child sits first in the container stays
            // ahead of them. The first action goes to index 1, the second to 2.
            actionUI.transform.SetSiblingIndex(ii + 1);
            ii++;
        }
        UIUtils.SetupLoopingVerticalNavigation(this.Container, null, null, true);
        Debug.Log("Selectable: " + GetComponentInChildren<Selectable>().gameObject);
        // Focus goes to the first active Selectable found under this object in hierarchy order.
        Game.Instance.EventSystem.SetSelectedGameObject(GetComponentInChildren<Selectable>().gameObject);
    }

    public override void DoShow(OptionsGroupUI previous)
    {
        CreateUI();
        base.DoShow(previous);
    }

    public override void DoHide()
    {
        PlayerActions actionSet = Game.Instance.Controls.PlayerActions;
        foreach (PlayerAction action in actionSet.Actions)
        {
            // Stops any listen begun by a row's DoBind, so input after the page closes isn't
            // captured as a binding.
            action.StopListeningForBinding();
        }
        base.DoHide();
    }

    public void DoSave()
    {
        Game.Instance.Controls.Save();
    }

    public void DoReset()
    {
        Game.Instance.Controls.PlayerActions.Reset();
        this.DoSave();
        this.CreateUI();
    }
}
