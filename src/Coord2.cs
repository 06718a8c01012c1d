using UnityEngine;
using System;

/// <summary>
/// Grid coordinates; the grid lies on the ground plane, so y is the world z.
/// </summary>
[Serializable]
public struct Coord2
{
    public int x;
    public int y;

    public Coord2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static Coord2 operator +(Coord2 a, Coord2 b)
    {
        return new Coord2(a.x + b.x, a.y + b.y);
    }

    public static Coord2 operator -(Coord2 a, Coord2 b)
    {
        return new Coord2(a.x - b.x, a.y - b.y);
    }

    public static int SqrDistBetween(Coord2 a, Coord2 b)
    {
        Coord2 d = a - b;
        return d.x * d.x + d.y * d.y;
    }

    public Vector3 ToVector3()
    {
        return new Vector3(x, 0, y);
    }
}
