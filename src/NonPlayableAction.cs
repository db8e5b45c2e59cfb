/*
 * Moves the object around its waypoints in a loop at speed units per second, facing each target on
 * the horizontal plane. The loop ends once the object is destroyed or deactivated.
 */
using UnityEngine;
using System.Collections.Generic;
using MEC;

public class NonPlayableAction : MonoBehaviour
{
    public float speed = 3;
    public Transform[] waypoints;

    void Start()
    {
        Timing.RunCoroutine(MovementAsync());
    }

    IEnumerator<float> MovementAsync()
    {
        int index = 0;
        while (gameObject && gameObject.activeInHierarchy)
        {
            transform.position = Vector3.MoveTowards(transform.position, waypoints[index].position, Time.deltaTime * speed);
            transform.LookAt(waypoints[index].position);
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

            // Within 0.1 units the next waypoint is chosen; with 4 waypoints, index 3 wraps back
            // to 0.
            if (Vector3.Distance(transform.position, waypoints[index].position) <= 0.1f)
            {
                index = (index + 1) % waypoints.Length;
            }
            yield return 0;
        }
    }
}
