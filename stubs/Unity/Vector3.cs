// Stand-in for Unity: the value types and maths that the game uses.
using System;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 right => new Vector3(1, 0, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(float d, Vector3 a) => new Vector3(d * a.x, d * a.y, d * a.z);
}

public struct Color
{
    /// <summary>
    /// There is no alpha field in this stub; Unity's Color also has a, which is 1 for red and
    /// yellow.
    /// </summary>
    public float r, g, b;

    public static Color red => new Color { r = 1 };
    public static Color yellow => new Color { r = 1, g = 0.92f, b = 0.016f };
}

public static class Mathf
{
    public static float Floor(float f) => (float)Math.Floor(f);
}
