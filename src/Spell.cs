using UnityEngine;

[CreateAssetMenu(fileName = "Spell", menuName = "Spell", order = 1)]
public class Spell : ScriptableObject
{
    public string Name;
    public Sprite Icon;
    /// <summary>
    /// A walking distance on the grid: |dx| + |dy|.
    /// </summary>
    public int Range;
    public Stats Cost;
    public SpellEffect Effect;

    public bool IsInRange(Entity caster, Coord2 target)
    {
        Coord2 d = target - caster.Position;
        return System.Math.Abs(d.x) + System.Math.Abs(d.y) <= Range;
    }

    public bool Cast(Entity caster, Entity target)
    {
        return Cast(caster, target.Position);
    }

    /// <summary>
    /// Cast only in range, on a cell of the grid, when the caster's stats cover the cost, and for a
    /// move only onto an empty cell; then the cost is paid and the effect applied.
    /// </summary>
    public bool Cast(Entity caster, Coord2 target)
    {
        Cell cell = caster.Grid.GetCell(target);
        if (!IsInRange(caster, target) || cell == null || !(caster.stats >= Cost) || (Effect.type == SpellType.Movement && !cell.IsEmpty))
            return false;

        caster.stats = caster.stats - Cost;
        Entity entity = cell.Entity;
        switch (Effect.type)
        {
            case SpellType.Damage:
                if (entity != null)
                    entity.TakeDamage(Effect.damageAmount);
                break;
            case SpellType.Heal:
                if (entity != null)
                    entity.stats.Health = System.Math.Min(entity.stats.MaxHealth, entity.stats.Health + Effect.healAmount);
                break;
            case SpellType.Movement:
                caster.Position = target;
                break;
        }
        return true;
    }
}
