/*
 * Runs the turn order of a networked battle on the grid. Awake collects the players and entities
 * already under the grid, and Start spawns the configured enemies through NetworkServer and adds
 * them to both lists. AddPlayer registers joining players and starts the StartBattle coroutine
 * once enough have joined. That coroutine hands the turn to each living entity in list order and
 * waits until it is back in WaitingForTurn. IsBattleOver, called from the loop and from CheckWin
 * after damage, counts survivors, raises OnEnnemyDeath and decides the end, and EndBattle then
 * notifies players and closes open turns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class BattleManager : NetworkBehaviour {

    public EntityPosition[] ennemies;
    private List<Entity> playersList, ennemiesList;
    /// <summary>
    /// Alive enemy count seen by the previous IsBattleOver call, used to spot a single death
    /// between calls; it starts at 0.
    /// </summary>
    private int lastEnnemiesCount;

    [SerializeField] private List<Entity> entities;
    [SerializeField] private Entity currentPlayer;

    private Grid grid;

    [SerializeField] Transform gridTransform;

    public event Action<BattleManager> OnEnnemyDeath;

    private void Awake()
    {
        if(gridTransform == null)
            gridTransform = FindObjectOfType<Grid>().transform;
        grid = gridTransform.GetComponent<Grid>();
        entities = new List<Entity>();
        ennemiesList = new List<Entity>();

        // find all entities in the map
        playersList = new List<Entity>(gridTransform.GetComponentsInChildren<Player>());
        // Players found here sit in entities ahead of the enemies that Start appends, so in each
        // round they act before the spawned enemies.
        entities = new List<Entity>(gridTransform.GetComponentsInChildren<Entity>());
    }

    private void Start()
    {
        foreach (EntityPosition entity in ennemies)
        {
            Entity entityComp = SpawnFromEntityPosition(entity).GetComponent<Entity>();
            entityComp.Position = entity.Position;
            ennemiesList.Add(entityComp);
            entities.Add(entityComp);
        }
    }

    private GameObject SpawnFromEntityPosition(EntityPosition entity)
    {
        // GetCell gives null outside the grid bounds or where no cell was registered, and either
        // case aborts the spawn.
        Cell cell = grid.GetCell(entity.Position);
        if (cell == null)
            throw new UnityException("Invalid entity position.");

        GameObject ennemy = Instantiate(entity.Prefab, cell.transform).gameObject;
        NetworkServer.Spawn(ennemy);
        return ennemy;
    }

    public void AddPlayer(Player player)
    {
        playersList.Add(player);
        entities.Add(player);

        // The battle starts, once, when there are at least as many players as server connections.
        if(currentPlayer == null && playersList.Count >= NetworkServer.connections.Count)
        {
            StartCoroutine(StartBattle());
        }
    }

    public IEnumerator StartBattle()
    {
        while (!IsBattleOver())
        {
            // Iterates over a copy, so a player added by AddPlayer during a turn does not break
            // the enumeration; it joins from the next round.
            foreach (Entity entity in entities.ToArray())
            {
                if (entity.State == EntityStates.Dead)
                    continue;
                // A turn can end the battle, which stops this loop only at its next wait.
                if (IsBattleOver())
                    yield break;
                currentPlayer = entity;
                currentPlayer.StartTurn();
                // A turn lasts until the entity's State becomes WaitingForTurn, and the check
                // repeats once per frame.
                while (currentPlayer.State != EntityStates.WaitingForTurn)
                    yield return null;
            }
        }
        EndBattle();
    }

    private void EndBattle()
    {
        StopAllCoroutines();
        foreach (Player player in playersList)
        {
            player.CallRpcOnBattleEnded(10);
        }
        foreach (Entity entity in entities)
        {
            if (entity.State != EntityStates.Dead)
                entity.EndTurn();
        }
    }

    public void CheckWin()
    {
        if (IsBattleOver())
            EndBattle();
    }

    public bool IsBattleOver()
    {
        int alivePlayersCount = 0, aliveEnnemiesCount = 0;

        foreach (Entity player in playersList)
        {
            if (player.State != EntityStates.Dead)
                alivePlayersCount++;
        }
        foreach (Entity ennemy in ennemiesList)
        {
            if (ennemy.State != EntityStates.Dead)
                aliveEnnemiesCount++;
        }

        // Fires only when exactly one enemy fewer is alive than at the last check; two deaths
        // between checks raise no event.
        if (aliveEnnemiesCount == lastEnnemiesCount - 1 && OnEnnemyDeath != null)
            OnEnnemyDeath(this);
        lastEnnemiesCount = aliveEnnemiesCount;

        return alivePlayersCount == 0 || aliveEnnemiesCount == 0;
    }

    public void ReturnToMap()
    {
        NetworkManager.singleton.ServerChangeScene("TutoMap");
    }


}
