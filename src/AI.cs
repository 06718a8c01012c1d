using UnityEngine;

/// <summary>
/// Enemy controlled by code: on its turn it casts its strongest in-range damage spell at the
/// player, or else uses its first spell to move toward the player.
/// </summary>
public class AI : Entity
{
    public void ChooseAction()
    {
        // Choose target
        GameObject target = GameObject.FindGameObjectWithTag("Player");

        // If there is no player left, end turn
        Player player = target == null ? null : target.transform.GetComponent<Player>();
        if (player == null)
        {
            state = EntityStates.WaitingForTurn;
            return;
        }

        // Find the spell that has the highest effect and is in range
        Spell spell = Spells.Length > 0 ? Spells[0] : null;
        foreach(Spell iterSpell in Spells)
        {
            // Spells[0] is the starting pick even when out of range, so a single-spell enemy may
            // still try it; ties keep the earlier spell.
            if(iterSpell.Effect.damageAmount > spell.Effect.damageAmount && iterSpell.IsInRange(this, player.Position))
            {
                spell = iterSpell;
            }
        }

        // If the spell does damage and the AI has enough actionPoints, attack the player
        if (spell != null && spell.Effect.damageAmount != 0 && stats.ActionPoints >= spell.Cost.ActionPoints)
        {
            // Attack the player with it
            spell.Cast(this, player);
            state = EntityStates.Playing;
        }
        // Otherwise, use the first spell to get closer
        else if (Spells.Length > 0 && stats.ActionPoints >= Spells[0].Cost.ActionPoints)
        {
            // First, find closest position to target
            Coord2[] targetNeighbours = new Coord2[]
            {
                player.Position + new Coord2(1,0),
                player.Position + new Coord2(0,1),

                player.Position - new Coord2(1,0),
                player.Position - new Coord2(0,1)
            };
            // Only the four orthogonal neighbours of the player are candidates; ties keep the
            // first, checked in the order +x, +y, -x, -y.
            Coord2 closest = targetNeighbours[0];
            for (int i = 1; i < targetNeighbours.Length; i++)
            {
                if(Coord2.SqrDistBetween(position, targetNeighbours[i]) < Coord2.SqrDistBetween(position, closest))
                {
                    closest = targetNeighbours[i];
                }
            }

            // Second, use a spell to be as close as possible
            Coord2 closestReachable = position;
            // The first spell's range acts as a move budget, spent on x first, then whatever is
            // left on y.
            int remainingRange = Spells[0].Range;
            int dirX = closest.x - position.x;
            int dirY = closest.y - position.y;

            // If the closest is closer horizontly than what can be reached
            if (System.Math.Abs(dirX) <= remainingRange)
            {
                closestReachable.x += dirX;
                remainingRange -= System.Math.Abs(dirX);
            }
            else
            {
                // dirX is nonzero here because its absolute value exceeds a non-negative range;
                // e.g. dirX -5 with range 3 moves x by -3.
                closestReachable.x += (dirX / System.Math.Abs(dirX)) * remainingRange;
                remainingRange = 0;
            }

            // If the closest is closer verticaly than what can be reached
            if (System.Math.Abs(dirY) <= remainingRange)
            {
                closestReachable.y += dirY;
                remainingRange -= System.Math.Abs(dirY);
            }
            else
            {
                // Same clamp as for x; e.g. range 4 with dirX 1 leaves 3, so dirY 6 moves y by +3.
                closestReachable.y += (dirY / System.Math.Abs(dirY)) * remainingRange;
                remainingRange = 0;
            }

            // Third, actually cast the spell
            Spells[0].Cast(this, closestReachable);
            state = EntityStates.Playing;
        }
        // If it doesnt have any spell, End Turn
        else
        {
            state = EntityStates.WaitingForTurn;
        }
    }

    /// <summary>
    /// The whole action is chosen inside this call, so the state is set back to WaitingForTurn
    /// right after and the battle loop moves on at once.
    /// </summary>
    public override void StartTurn()
    {
        base.StartTurn();

        ChooseAction();

        state = EntityStates.WaitingForTurn;
    }
}
