using UnityEngine;

/// <summary>
/// A client waiting at its spot, with where it wants to go and what it pays.
/// </summary>
public class ClientBehaviour : MonoBehaviour
{
    public Transform destination;
    public int fare = 10;
}
