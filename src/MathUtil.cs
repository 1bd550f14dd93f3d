using Chronos;
using UnityEngine;

public static class MathUtil
{
    public static Quaternion Rotation2DFromDirection(Vector3 direction)
    {
        // Direction (0, 1) gives a rotation of 90 degrees about z.
        return Quaternion.Euler(0f, 0f, Mathf.Rad2Deg * Mathf.Atan2(direction.y, direction.x));
    }
}
