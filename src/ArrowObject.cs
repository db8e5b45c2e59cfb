/*
 * Each frame, places an arrow just above the player's car and turns it toward the client's
 * destination. It hides the arrow when the client status is Finish, or when the car is within 3
 * units of that destination.
 */
using UnityEngine;

public class ArrowObject : MonoBehaviour
{
    public Transform arrowTransform;

    public Vector3 offSet = new Vector3(0, 0.2f, 0);

    private void Update()
    {
        if (ClientManager.Instance.clientStatus == ClientStatus.Finish)
        {
            arrowTransform.gameObject.SetActive(false);
            return;
        }

        arrowTransform.gameObject.SetActive(Vector3.Distance(ClientManager.Instance.clientDestination, 
            PlayerManager.Instance.CurrentPosition) > 3);

        arrowTransform.position = PlayerManager.Instance.CurrentPosition + offSet;
        arrowTransform.LookAt(ClientManager.Instance.clientDestination);
        // Keeps only the yaw from LookAt so the arrow stays level even when the destination is
        // higher or lower than the car.
        arrowTransform.eulerAngles = new Vector3(0, arrowTransform.eulerAngles.y, 0);
    }
}
