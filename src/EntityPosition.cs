/*
 * Serializable pairing of a prefab Transform with a Coord2 position.
 */
using System;
using UnityEngine;

[Serializable]
public struct EntityPosition
{
    public Transform Prefab;
    public Coord2 Position;
}
