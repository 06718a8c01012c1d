/*
 * Base for turn-taking grid units synchronised over the network, with stats, position and state
 * held as SyncVars. Position places the object under the matching grid cell. StartTurn, EndTurn,
 * TakeDamage and Die move state between Playing, WaitingForTurn and Dead, and TakeDamage asks the
 * BattleManager to check for the end of the battle after every hit.
 */
using UnityEngine;
using UnityEngine.Networking;

public abstract class Entity : NetworkBehaviour
{
    public delegate void EntityDelegate(Entity entity);
    public event EntityDelegate OnStatsChanged;
    protected Grid grid;

    [SyncVar(hook = "StatsSyncHook")]
    public Stats stats;
    [SyncVar]
    [SerializeField] protected Coord2 position;
    public Spell[] Spells;

    [SyncVar]
    [SerializeField] protected EntityStates state = EntityStates.Error;

    public Grid Grid
    {
        get
        {
            return this.grid;
        }
    }

    public EntityStates State
    {
        get
        {
            return state;
        }
    }
    public Coord2 Position
    {
        get
        {
            return this.position;
        }
        set
        {
            position = value;
            Cell cell = this.grid.GetCell(value);
            if(cell == null)
                throw new UnityException("Invalid position.");
            transform.SetParent(cell.transform, false);
            // Keeps only the y and z rotation, zeroing any tilt around x, then snaps the object to
            // the cell's centre.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
            transform.localPosition = Vector3.zero;
        }
    }

    protected virtual void Awake()
    {
        this.grid = FindObjectOfType<Grid>();
    }

    public virtual void StartTurn()
    {
        state = EntityStates.Playing;
        stats = stats.Reset();
    }

    public virtual void EndTurn()
    {
        state = EntityStates.WaitingForTurn;
    }
    public void TakeDamage(int amount)
    {
        // Damage that would bring Health to 0 or below sets it to 0 and kills the entity; with
        // Health 5, an amount of 5 kills and an amount of 4 leaves 1.
        if (stats.Health - amount > 0)
        {
            stats = stats - Stats.FromHealth(amount);
        }
        else
        {
            stats.Health = 0;
            Die();
        }

        FindObjectOfType<BattleManager>().CheckWin();
    }

    public void Die()
    {
        stats.Health = 0;
        state = EntityStates.Dead;
    }

    public void StatsSyncHook(Stats newStats)
    {
        stats = newStats;

        if (OnStatsChanged != null)
            OnStatsChanged(this);
    }
}
