using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The entity a person plays: casts the spells picked on the SpellBar onto pressed cells.
/// </summary>
public class Player : Entity
{
    public new enum State
    {
        Idle,
        Casting
    }

    public State PlayerState { get; private set; }

    void Start()
    {
        if (isLocalPlayer)
        {
            SpellBar spellBar = FindObjectOfType<SpellBar>();
            spellBar.RefreshPlayer(this);
            OnStatsChanged += delegate { spellBar.RefreshCost(this); };
        }
        if (isServer)
            FindObjectOfType<BattleManager>().AddPlayer(this);
    }

    /// <summary>
    /// On this player's turn, shows the spell's range and waits for a press on a cell where it can
    /// be cast; the turn ends once no spell is affordable.
    /// </summary>
    public IEnumerator CastSpell(int spellIdx)
    {
        if (state != EntityStates.Playing)
            yield break;

        Spell spell = Spells[spellIdx];
        List<Coord2> range = new List<Coord2>();
        for (int x = 0; x < grid.size.x; x++)
            for (int y = 0; y < grid.size.y; y++)
                if (spell.IsInRange(this, new Coord2(x, y)))
                    range.Add(new Coord2(x, y));
        grid.HideCells();
        grid.DisplayCells(range);
        PlayerState = State.Casting;

        RaycastHit hit;
        do
            yield return null;
        while (!Input.GetMouseButtonDown(0) || !Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)
            || hit.collider.GetComponent<Cell>() == null || !spell.Cast(this, hit.collider.GetComponent<Cell>().Position));

        StopCastSpell();
        foreach (Spell affordable in Spells)
            if (stats >= affordable.Cost)
                yield break;
        EndTurn();
    }

    public void StopCastSpell()
    {
        grid.HideCells();
        PlayerState = State.Idle;
    }

    [ClientRpc]
    public void RpcOnBattleEnded(int xp)
    {
        FindObjectOfType<BattleEnded>().InitAndShow(xp, isServer);
    }

    /// <summary>
    /// The call the network weaver generates for the Rpc; in one process it runs it here.
    /// </summary>
    public void CallRpcOnBattleEnded(int xp)
    {
        RpcOnBattleEnded(xp);
    }
}
