/*
 * Shared game enums, plus a serializable spell effect that pairs a spell kind with damage and heal
 * amounts.
 */
using UnityEngine;
using System;

public enum SpellType
{
    Heal,
    Damage,
    Movement
}

[Serializable]
public struct SpellEffect
{
    public SpellType type;
    public int damageAmount;
    public int healAmount;
}

public enum EntityStates
{
    Playing,
    WaitingForTurn,
    Dead,
    Error
}

public enum PlayerStates
{
    ShowingRange,
    Idle
}
