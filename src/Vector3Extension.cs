/*
 * Vector3 helpers that change one component on a copy, since the struct is passed by value; XY
 * drops z through the implicit conversion.
 */
using UnityEngine;

public static class Vector3Extension
{
    public static Vector2 XY(this Vector3 v3)
    {
        return v3;
    }

    public static Vector3 SetX(this Vector3 v3, float _newX)
    {
        v3.x = _newX;
        return v3;
    }

    public static Vector3 SetY(this Vector3 v3, float _newY)
    {
        v3.y = _newY;
        return v3;
    }

    public static Vector3 SetZ(this Vector3 v3, float _newZ)
    {
        v3.z = _newZ;
        return v3;
    }
}
