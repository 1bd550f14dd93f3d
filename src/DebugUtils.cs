/*
 * Draws debug shapes with Debug.DrawLine for the given duration: circles as 16-sided outlines, the
 * area swept by a circle between two points, and a collider's axis-aligned bounds as a rectangle.
 */
using UnityEngine;

public class DebugUtils
{
    /// <summary>
    /// Outlines the path of a circle with this radius moving from start to end: a circle at each
    /// end, the centre line, and two side lines at the radius.
    /// </summary>
    public static void DrawCircleLine(Vector2 start, Vector2 end, float radius, Color color, float duration)
    {
        DrawCircle(start, radius, color, duration);
        DrawCircle(end, radius, color, duration);

        Debug.DrawLine(start, end, color, duration);

        // Turning the direction 90 degrees about z gives the side offset. If start equals end, the
        // direction is zero and both side lines fall onto the centre line.
        var normal = (Vector2)(Quaternion.Euler(0, 0, 90) * (end - start).normalized);

        Debug.DrawLine(start + normal * radius, end + normal * radius, color, duration);
        Debug.DrawLine(start - normal * radius, end - normal * radius, color, duration);
    }

    public static void DrawCircle(Vector2 center, float radius, Color color, float duration)
    {
        int steps = 16;
        // Each of the 16 segments spans 1/16 of a turn. The last segment ends at fraction 1, the
        // same point where the first begins, which closes the outline.
        for (int i = 0; i < steps; i++)
        {
            var currentFraction = (float)i / (float)steps;
            var nextFraction = (float)(i + 1) / (float)steps;

            Debug.DrawLine(
                        center + new Vector2(Mathf.Cos(currentFraction * Mathf.PI * 2f) * radius, Mathf.Sin(currentFraction * Mathf.PI * 2f) * radius),
                        center + new Vector2(Mathf.Cos(nextFraction * Mathf.PI * 2f) * radius, Mathf.Sin(nextFraction * Mathf.PI * 2f) * radius),
                        color,
                        duration
                    );
        }
    }

    /// <summary>
    /// Draws the top, bottom, left and right edges of the bounds and drops z.
    /// </summary>
    public static void DrawColliderBounds(Collider2D collider, Color color, float duration)
    {
        Debug.DrawLine(new Vector2(collider.bounds.min.x, collider.bounds.max.y), new Vector2(collider.bounds.max.x, collider.bounds.max.y), color, duration);
        Debug.DrawLine(new Vector2(collider.bounds.min.x, collider.bounds.min.y), new Vector2(collider.bounds.max.x, collider.bounds.min.y), color, duration);
        Debug.DrawLine(new Vector2(collider.bounds.min.x, collider.bounds.max.y), new Vector2(collider.bounds.min.x, collider.bounds.min.y), color, duration);
        Debug.DrawLine(new Vector2(collider.bounds.max.x, collider.bounds.max.y), new Vector2(collider.bounds.max.x, collider.bounds.min.y), color, duration);
    }
}
