/*
 * Leaves the network session: a host, whose local connection has hostId -1, stops hosting, and a
 * remote client disconnects.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Exit : MonoBehaviour {


    public void ExitGame()
    {
        if (NetworkManager.singleton.client.connection.hostId == -1)
            NetworkManager.singleton.StopHost();
        else
            NetworkManager.singleton.StopClient();

    }

}
