using System;
using System.Collections.Generic;
using MEC;
using UnityEngine;

/// <summary>
/// Plays a client's boarding or leaving scene at the taxi's nearest seat, the taxi held still.
/// </summary>
public class CinematicManager : MonoBehaviour
{
    public float speed = 3;
    public bool isShowing;

    public static CinematicManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Show(Transform client, Action onEnd)
    {
        isShowing = true;
        Timing.RunCoroutine(ShowAsync(client, onEnd));
    }

    IEnumerator<float> ShowAsync(Transform client, Action onEnd)
    {
        var point = ClientManager.Instance.clientDestination;
        var type = PlayerManager.Instance.GetNearestExitScene(point);
        Debug.Log("Cinematic: " + type);
        PlayerManager.Instance.StopMovement();

        // Boarding walks from the spot to the seat; getting out walks from the seat to the point.
        var seat = PlayerManager.Instance.GetNearestExit(point);
        var getOut = type == CinematicType.LeftGetOut || type == CinematicType.RightGetOut;
        if (getOut)
        {
            client.position = seat;
            client.gameObject.SetActive(true);
        }

        var target = getOut ? point : seat;
        while (client.position != target)
        {
            client.position = Vector3.MoveTowards(client.position, target, Time.deltaTime * speed);
            client.LookAt(target);
            yield return 0;
        }

        if (!getOut) client.gameObject.SetActive(false);
        PlayerManager.Instance.ResumeMovement();
        isShowing = false;
        onEnd();
    }
}
