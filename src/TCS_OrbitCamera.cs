using UnityEngine;

/// <summary>
/// Circles the target at a fixed distance, turning on its own without input.
/// </summary>
public class TCS_OrbitCamera : MonoBehaviour
{
    public Transform target;
    public float distance = 10.0f;
    public float xSpeed = 5.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    public float x = 0.0f;
    public float y = 0.0f;

    public float smoothX = 0.0f;
    public float smoothY = 0.0f;

    // Use this for initialization
    void Start()
    {
        var angles = transform.eulerAngles;
        x = angles.y;
        // Starts the angles from the camera's current rotation, the pitch read as -180 to 180 to
        // match the limits.
        y = angles.x > 180f ? angles.x - 360f : angles.x;
        smoothX = x;
        smoothY = y;

        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
    }

    void LateUpdate()
    {
        if (target)
        {
            // The yaw grows by xSpeed plus 20 degrees per second.
            x += xSpeed * Time.deltaTime + 20 * Time.deltaTime;
            // Smoothing makes the camera trail the target angle instead of jumping.
            smoothX = Mathf.Lerp(smoothX, x, Time.deltaTime * 5);
            smoothY = Mathf.Lerp(smoothY, y, Time.deltaTime * 5);
            //Here we clamp our value to the minimum and maximum values...
            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(smoothY, smoothX, 0);
            // Placed distance units behind the target along the rotated view, so it always looks
            // at the target.
            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

            transform.rotation = rotation;
            transform.position = position;
        }
    }

    /// <summary>
    /// Wraps angles beyond ±360 once, then clamps, e.g. 370 becomes 10 and -30 with a -20 limit
    /// becomes -20.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
