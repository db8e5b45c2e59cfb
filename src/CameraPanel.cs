/*
 * Cycles the camera through preset local poses on each button press, and forwards the pause button
 * to GameManager.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;

[System.Serializable]
public class CameraPosition
{
    public Vector3 position;
    public Vector3 angle;
}

public class CameraPanel : MonoBehaviour
{
    public AutoCam autoCam;
    public CameraPosition[] positions;
    public int index;

    public void OnCamera()
    {
        // Advances before applying, so the first press shows positions[1]; with 3 entries index 2
        // wraps to 0, and an empty array makes the modulo throw.
        index = (index+1) % positions.Length;
        autoCam.mainCamera.transform.localPosition = positions[index].position;
        autoCam.mainCamera.transform.localEulerAngles = positions[index].angle;
    }

    public void OnPause()
    {
        GameManager.Instance.Pause();
    }
}
