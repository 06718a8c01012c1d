// A plain stand-in for the Unity engine's UNet networking: one process, no wire.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class SyncVarAttribute : Attribute
    {
        public string hook;
    }

    public class ClientCallbackAttribute : Attribute
    {
    }

    public class ClientRpcAttribute : Attribute
    {
    }

    public class NetworkConnection
    {
        public int hostId;
    }

    public class NetworkClient
    {
        public static bool active;
        public NetworkConnection connection;
    }

    public static class NetworkServer
    {
        public static bool active;
        public static List<NetworkConnection> connections = new List<NetworkConnection>();

        /// <summary>
        /// Does nothing here; Unity's NetworkServer.Spawn sends the object to the connected
        /// clients.
        /// </summary>
        public static void Spawn(GameObject obj)
        {
        }

        /// <summary>The player's NetworkBehaviours are the local player's when the connection is this process's host client.</summary>
        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            foreach (NetworkBehaviour behaviour in player.transform.GetComponentsInChildren<NetworkBehaviour>())
                behaviour.isLocalPlayer = conn.hostId == -1;
            // Always true, and spawns nothing; Unity's version can return false, for example when
            // the player has no NetworkIdentity.
            return true;
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer { get; internal set; }

        public bool isServer
        {
            get { return NetworkServer.active; }
        }
    }

    public class NetworkStartPosition : MonoBehaviour
    {
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public GameObject playerPrefab;
        public string onlineScene, offlineScene;
        public string networkSceneName = "";
        public NetworkClient client;

        void Awake()
        {
            if (singleton != null)
            {
                Destroy(gameObject);
                return;
            }
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>A server and a local client (hostId -1), then the online scene.</summary>
        public void StartHost()
        {
            NetworkServer.active = NetworkClient.active = true;
            client = new NetworkClient { connection = new NetworkConnection { hostId = -1 } };
            NetworkServer.connections.Add(client.connection);
            ServerChangeScene(onlineScene);
        }

        /// <summary>A client (hostId 0); no server exists here, so it stays where it is.</summary>
        public void StartClient()
        {
            NetworkClient.active = true;
            client = new NetworkClient { connection = new NetworkConnection() };
        }

        public void StopHost()
        {
            NetworkServer.active = false;
            NetworkServer.connections.Clear();
            StopClient();
        }

        public void StopClient()
        {
            NetworkClient.active = false;
            SceneManager.LoadScene(offlineScene);
        }

        public virtual void ServerChangeScene(string newSceneName)
        {
            networkSceneName = newSceneName;
            SceneManager.LoadScene(newSceneName);
            // Adds a player for every connection right after the load, unlike Unity's
            // ServerChangeScene, which adds no players itself.
            foreach (NetworkConnection conn in NetworkServer.connections.ToArray())
                OnServerAddPlayer(conn, 0);
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            GameObject player = Instantiate(playerPrefab);
            Transform start = GetStartPosition();
            if (start != null)
                player.transform.position = start.position;
            NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
        }

        public Transform GetStartPosition()
        {
            NetworkStartPosition start = FindObjectOfType<NetworkStartPosition>();
            return start == null ? null : start.transform;
        }
    }

    /// <summary>Packs each uint in 7-bit groups, low first; the high bit of a byte says another follows.</summary>
    public class NetworkWriter
    {
        readonly List<byte> bytes = new List<byte>();

        public void WritePackedUInt32(uint value)
        {
            // UNet's own writer uses a different packed layout, so only this stub's reader can
            // read these bytes back.
            for (; value >= 0x80; value >>= 7)
                bytes.Add((byte)(value | 0x80));
            bytes.Add((byte)value);
        }

        public byte[] ToArray()
        {
            return bytes.ToArray();
        }
    }

    public class NetworkReader
    {
        readonly byte[] bytes;
        int position;

        public NetworkReader(byte[] buffer)
        {
            bytes = buffer;
        }

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = bytes[position++];
                value |= (uint)(b & 0x7F) << shift;
                if (b < 0x80)
                    return value;
            }
        }
    }
}
