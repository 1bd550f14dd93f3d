/*
 * Helpers for UI geometry and directional navigation. The looping setups take the active
 * selectables that are direct children of a root, sort them by position, and chain them with
 * explicit links.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class UIUtils
{
    public static Rect WorldRect(this RectTransform rectTransform)
    {
        var corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);

        // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right, so the rect
        // spans from corner 0 to corner 2.
        return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
    }

    public static void SetupLoopingVerticalNavigation(Transform root, Selectable left = null, Selectable right = null, bool loop = true)
    {
        // Sorting by descending y puts the topmost item first, so "down" moves toward lower y.
        var selectables = root.GetComponentsInChildren<Selectable>()
            .OrderByDescending(n => n.transform.position.y)
            .Where(n => n.gameObject.activeInHierarchy && n.transform.parent == root).ToList();

        // With loop set, the top item's up target is the bottom item. Without loop, the top item's
        // up and the bottom item's down are null.
        var up = loop ? selectables.Last() : null;

        for (var i = 0; i < selectables.Count(); i++)
        {
            var selectable = selectables[i];
            // For example, with items A, B and C from the top: A goes down to B and up to C, and
            // when looping C goes down to A.
            var down = i + 1 == selectables.Count() ? loop ? selectables.First() : null : selectables[i + 1];
            var nav = selectable.navigation;

            nav.mode = Navigation.Mode.Explicit;
            nav.selectOnUp = up;
            nav.selectOnDown = down;

            // Left and right targets are only overwritten when given, so existing sideways links
            // are kept.
            if (left != null)
            {
                nav.selectOnLeft = left;
            }

            if (right != null)
            {
                nav.selectOnRight = right;
            }

            // Navigation is a struct, so the edited copy must be assigned back.
            selectable.navigation = nav;
            up = selectable;
        }
    }

    public static void SetupLoopingHorizontalNavigation(Transform root, Selectable up = null, Selectable down = null, bool loop = true)
    {
        // Items are ordered by ascending x, so "right" moves toward larger x.
        var selectables = root.GetComponentsInChildren<Selectable>()
            .OrderBy(n => n.transform.position.x)
            .Where(n => n.gameObject.activeInHierarchy && n.transform.parent == root).ToList();

        // Mirrors the vertical setup: when looping, the leftmost item's left target is the
        // rightmost item.
        var left = loop ? selectables.Last() : null;

        for (var i = 0; i < selectables.Count(); i++)
        {
            var selectable = selectables[i];
            var right = i + 1 == selectables.Count() ? loop ? selectables.First() : null : selectables[i + 1];
            var nav = selectable.navigation;

            nav.mode = Navigation.Mode.Explicit;
            nav.selectOnLeft = left;
            nav.selectOnRight = right;

            if (up != null)
            {
                nav.selectOnUp = up;
            }

            if (down != null)
            {
                nav.selectOnDown = down;
            }

            selectable.navigation = nav;
            left = selectable;
        }
    }

    public static void SetupNavigationHorizontal(Selectable left, Selectable right)
    {
        var leftNav = left.navigation;
        var rightNav = right.navigation;

        // Explicit mode makes Unity follow these links. The other directions keep their targets.
        leftNav.mode = Navigation.Mode.Explicit;
        rightNav.mode = Navigation.Mode.Explicit;

        leftNav.selectOnRight = right;
        rightNav.selectOnLeft = left;

        left.navigation = leftNav;
        right.navigation = rightNav;
    }

    public static void SetupNavigationVertical(Selectable up, Selectable down)
    {
        var upNav = up.navigation;
        var downNav = down.navigation;

        // The mode is left unchanged here, and Unity uses these links only in Explicit mode.
        upNav.selectOnDown = down;
        downNav.selectOnUp = up;

        up.navigation = upNav;
        down.navigation = downNav;
    }
}
