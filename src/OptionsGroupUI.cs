using UnityEngine;

/// <summary>
/// One page of an options screen. Pages stay active and are shown or hidden through their
/// CanvasGroup, so a page can look up its children before it is shown.
/// </summary>
public class OptionsGroupUI : MonoBehaviour
{
    public CanvasGroup CanvasGroup;

    public virtual void DoShow(OptionsGroupUI previous)
    {
        if (previous != null && previous != this)
        {
            previous.DoHide();
        }
        SetVisible(true);
    }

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
