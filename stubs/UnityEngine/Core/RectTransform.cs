// Stand-in for the Unity engine (UnityEngine.RectTransform), not the engine itself: a Transform with a UI
// rectangle placed by anchors, pivot, anchoredPosition and sizeDelta inside its parent's rectangle (no layout).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        Vector2 min = new Vector2(0.5f, 0.5f), max = new Vector2(0.5f, 0.5f), pivotPoint = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get => pivotPoint; set => KeepPosition(() => pivotPoint = value); }

        Rect ParentRect => parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        Vector2 AnchorReference
        {
            get
            {
                Rect p = ParentRect;
                return new Vector2(p.x + p.width * (min.x + (max.x - min.x) * pivotPoint.x),
                    p.y + p.height * (min.y + (max.y - min.y) * pivotPoint.y));
            }
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - AnchorReference;
            set { Vector2 p = AnchorReference + value; localPosition = new Vector3(p.x, p.y, localPosition.z); }
        }

        public Rect rect
        {
            get
            {
                Rect p = ParentRect;
                float w = sizeDelta.x + p.width * (max.x - min.x), h = sizeDelta.y + p.height * (max.y - min.y);
                return new Rect(-pivotPoint.x * w, -pivotPoint.y * h, w, h);
            }
        }

        void KeepPosition(System.Action change)
        {
            Vector2 kept = anchoredPosition;
            change();
            anchoredPosition = kept;
        }

        /// <summary>Fills the four corners of the rectangle in world space (bottom left, top left, top right, bottom right).</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // A null array or one with fewer than four elements throws here, while Unity logs an
            // error and returns without filling anything.
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Rect p = ParentRect;
            if (axis == Axis.Horizontal) sizeDelta = new Vector2(size - p.width * (max.x - min.x), sizeDelta.y);
            else sizeDelta = new Vector2(sizeDelta.x, size - p.height * (max.y - min.y));
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool vertical = edge == Edge.Top || edge == Edge.Bottom;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            float pv = vertical ? pivotPoint.y : pivotPoint.x;
            float pos = end ? -inset - size * (1f - pv) : inset + size * pv;
            Vector2 ap = anchoredPosition;
            if (vertical)
            {
                min.y = max.y = anchor;
                sizeDelta = new Vector2(sizeDelta.x, size);
                anchoredPosition = new Vector2(ap.x, pos);
            }
            else
            {
                min.x = max.x = anchor;
                sizeDelta = new Vector2(size, sizeDelta.y);
                anchoredPosition = new Vector2(pos, ap.y);
            }
        }
    }
}
