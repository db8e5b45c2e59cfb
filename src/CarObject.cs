/*
 * Turns the object's Y angle by speed degrees per second while pinning X at -90 and Z at 0.
 */
using UnityEngine;

public class CarObject : MonoBehaviour
{
    public float speed = 1.2f;
    private void Update()
    {
        transform.eulerAngles = new Vector3(-90, transform.eulerAngles.y + Time.deltaTime * speed, 0);
    }
}
