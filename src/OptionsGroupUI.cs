using UnityEngine;

/// <summary>
/// One page of an options screen. Pages stay active and are shown or hidden through their
/// CanvasGroup, so a page can look up its children before it is shown.
/// </summary>
public class OptionsGroupUI : MonoBehaviour
{
    public CanvasGroup CanvasGroup;

    /// <summary>
    /// Hides the page shown before, if any, and shows this one.
    /// </summary>
    public virtual void DoShow(OptionsGroupUI previous)
    {
        if (previous != null && previous != this)
        {
            previous.DoHide();
        }
        SetVisible(true);
    }

    /// <summary>
    /// Hides this page.
    /// </summary>
    public virtual void DoHide()
    {
        SetVisible(false);
    }

    private void SetVisible(bool visible)
    {
        CanvasGroup.alpha = visible ? 1 : 0;
        CanvasGroup.interactable = visible;
        CanvasGroup.blocksRaycasts = visible;
    }
}
