/*
 * Trigger zone: any collider that enters asks the server to switch to SceneName, then notifies the
 * OnTrigger subscribers.
 */
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(BoxCollider))]
public class MapZone : NetworkBehaviour
{
    [SerializeField]
    private string SceneName;

    public event System.Action<MapZone> OnTrigger;

    void OnTriggerEnter(Collider other)
    {
        NetworkManager.singleton.ServerChangeScene(SceneName);

        if (OnTrigger != null)
            OnTrigger(this);
    }
}
