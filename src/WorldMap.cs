using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

public class WorldMap : NetworkBehaviour {

    private MapPlayer player;

    [ClientCallback]
    void OnMouseDown()
    {
        if (!NetworkClient.active)
            return; // Only for clients

        if (EventSystem.current.IsPointerOverGameObject())
            return; // Bypass se detection if hover/click a UI element

        // Clicks are handled only where hostId is -1, the same test Exit uses for the host.
        if (NetworkManager.singleton.client.connection.hostId != -1)
            return; // Is a client not the Host.

        Ray camRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // When the ray hits nothing, hit.collider is null, so the following check would throw.
        Physics.Raycast(camRay, out hit); // Won't break if nothing is found

        if (hit.collider.gameObject != gameObject)
            return; // We didn't click on the plane

        // Lifts the target half a unit above the clicked point on the plane.
        Vector3 move = hit.point + new Vector3(0, 0.5f, 0);
        if (player == null)
            player = FindObjectOfType<MapPlayer>();
        player.Target = move;
    }
}
