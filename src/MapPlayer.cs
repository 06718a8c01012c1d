/*
 * Smoothly moves the map player toward a target position and raises OnMoveComplete once it is
 * within 0.05 units.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class MapPlayer : NetworkBehaviour {
    // Event
    [SerializeField]
    public event System.Action<MapPlayer> OnMoveComplete;

    private Vector3 target;
    public Vector3 Target
    {
        get { return target; }
        set
        {
            target = value;
            // Stopping by name works because the coroutine is also started by name. A new target
            // cancels the old move, which then never raises OnMoveComplete.
            StopCoroutine("Movement");
            StartCoroutine("Movement", target);
        }
    }

    [SerializeField]
    private float smoothing = 7.0f;

    private IEnumerator Movement(Vector3 target)
    {
        while (Vector3.Distance(transform.position, target) > 0.05f)
        {
            transform.position = Vector3.Lerp(transform.position, target, smoothing * Time.deltaTime);
            yield return null;
        }

        if (OnMoveComplete != null)
            OnMoveComplete(this);
    }
}
