/*
 * Makes this element's navigation lead back to whichever Selectable was selected before it, so
 * pressing an enabled direction returns there. Start switches navigation to explicit, and each
 * fixed step while another Selectable is selected points the chosen directions at it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableNavigationUI : MonoBehaviour
{
    public bool RememberUp = true;
    public bool RememberDown = true;
    public bool RememberLeft = true;
    public bool RememberRight = true;

    private Selectable selectable;
    private Navigation navigation;

    void Start()
    {
        selectable = GetComponent<Selectable>();
        // Navigation is a struct, so this is a copy: the explicit mode and the links set on it
        // take effect only when FixedUpdate assigns it back.
        navigation = selectable.navigation;
        navigation.mode = Navigation.Mode.Explicit;
    }

    void FixedUpdate()
    {
        if (Game.Instance.EventSystem.currentSelectedGameObject != null && Game.Instance.EventSystem.currentSelectedGameObject != gameObject)
        {
            var last = Game.Instance.EventSystem.currentSelectedGameObject.GetComponent<Selectable>();
            if (last == null)
            {
                return;
            }
            if (RememberUp)
            {
                navigation.selectOnUp = last;
            }
            if (RememberDown)
            {
                navigation.selectOnDown = last;
            }
            if (RememberLeft)
            {
                navigation.selectOnLeft = last;
            }
            if (RememberRight)
            {
                navigation.selectOnRight = last;
            }
            selectable.navigation = navigation;
        }
    }
}
