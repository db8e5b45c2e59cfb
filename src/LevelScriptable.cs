using UnityEngine;

[CreateAssetMenu(fileName = "ClientScriptable", menuName = "Scriptable/Level", order = 1)]
public class LevelScriptable : ScriptableObject
{
    /// <summary>
    /// Client
    /// </summary>
    public ClientBehaviour[] clientColliders;
    /// <summary>
    /// Get count of clients
    /// </summary>
    public int Count
    {
        get
        {
            return clientColliders.Length;
        }
    }
    /// <summary>
    /// Get client from array by index
    /// </summary>
    public ClientBehaviour GetClient(int index)
    {
        // The index must be from 0 to Count minus one, or the array access throws.
        return clientColliders[index];
    }
}
