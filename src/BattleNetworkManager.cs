/*
 * Spawns players on the server. In a scene whose name contains Battle, each added player gets the
 * battle prefab, is placed on the cell at a start position and is bound to its connection. Outside
 * battle scenes, only connections with hostId -1 go through the default NetworkManager handling.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class BattleNetworkManager : NetworkManager
{
    [SerializeField] GameObject playerBattlePrefab;
    private bool IsInBattle
    {
        get
        {
            return networkSceneName.Contains("Battle");
        }
    }

    public override void ServerChangeScene(string newSceneName)
    {
        base.ServerChangeScene(newSceneName);
    }
    
    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        if (IsInBattle)
        {
            Transform startPos = GetStartPosition();
            if (startPos == null)
                throw new UnityException("Invalid spawn");
            GameObject player = Instantiate(playerBattlePrefab);
            Player playerComp = player.GetComponent<Player>();
            if(playerComp == null)
                throw new UnityException("Player is not an entity");
            // The start position transform must carry a Cell, and assigning Position reparents the
            // new player under the grid cell at that coordinate.
            playerComp.Position = startPos.GetComponent<Cell>().Position;
            NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
        }
        else if (conn.hostId == -1) // Treat only if player is local
        {
            base.OnServerAddPlayer(conn, playerControllerId);
        }
    }
}
