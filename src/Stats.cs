using System;

/// <summary>
/// An entity's points; a spell's cost is a Stats too.
/// </summary>
[Serializable]
public struct Stats
{
    public int ActionPoints;
    public int MaxActionPoints;
    public int MovementPoints;
    public int MaxMovementPoints;
    public int Health;
    public int MaxHealth;
    public int Mana;
    public int MaxMana;

    /// <summary>
    /// A new turn: action and movement points back at their maximum.
    /// </summary>
    public Stats Reset()
    {
        Stats reset = this;
        reset.ActionPoints = MaxActionPoints;
        reset.MovementPoints = MaxMovementPoints;
        return reset;
    }

    public static Stats FromHealth(int health)
    {
        return new Stats() { Health = health };
    }

    /// <summary>
    /// Takes b's current points from a's; a's maxima stay.
    /// </summary>
    public static Stats operator -(Stats a, Stats b)
    {
        a.ActionPoints -= b.ActionPoints;
        a.MovementPoints -= b.MovementPoints;
        a.Health -= b.Health;
        a.Mana -= b.Mana;
        return a;
    }

    /// <summary>
    /// True when a has at least b's current points, as when a's stats cover the cost b.
    /// </summary>
    public static bool operator >=(Stats a, Stats b)
    {
        return a.ActionPoints >= b.ActionPoints && a.MovementPoints >= b.MovementPoints && a.Health >= b.Health && a.Mana >= b.Mana;
    }

    public static bool operator <=(Stats a, Stats b)
    {
        return b >= a;
    }
}
