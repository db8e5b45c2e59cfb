// Stand-in for Unity's Standard Assets car and camera (UnityStandardAssets): a plain kinematic car
// with no physics, driven from the input axes, and a camera rig.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour
    {
        public float maxSpeed = 10;
        public float turnSpeed = 60;
        public Transform playerTransform;
        public MeshRenderer meshRenderer;
        public Transform taxiSit1, taxiSit2;
        private float speed, steering;

        public float CurrentSpeed => System.Math.Abs(speed);

        /// <summary>Throttle forward with accel, backward with a negative footbrake; any handbrake holds the car.</summary>
        public void Move(float steering, float accel, float footbrake, float handbrake)
        {
            this.steering = System.Math.Clamp(steering, -1, 1);
            speed = handbrake > 0 ? 0 : (System.Math.Clamp(accel, 0, 1) - System.Math.Clamp(-footbrake, 0, 1)) * maxSpeed;
        }

        public void Stop() => speed = 0;

        private void Update()
        {
            var t = playerTransform;
            t.eulerAngles = new Vector3(0, t.eulerAngles.y + steering * turnSpeed * Time.deltaTime * System.Math.Sign(speed), 0);
            var yaw = t.eulerAngles.y * System.MathF.PI / 180;
            t.position = t.position + new Vector3(System.MathF.Sin(yaw), 0, System.MathF.Cos(yaw)) * (speed * Time.deltaTime);
        }
    }

    public class CarUserControl : MonoBehaviour
    {
        private bool stopped;

        public void StopMovement() => stopped = true;
        public void ResumeMovement() => stopped = false;

        private void Update()
        {
            if (stopped) return;
            var v = Input.GetAxis("Vertical");
            GetComponent<CarController>().Move(Input.GetAxis("Horizontal"), v, v, 0);
        }
    }
}

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
        public Camera mainCamera;
    }
}
