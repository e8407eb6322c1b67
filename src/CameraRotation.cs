using UnityEngine;

/// <summary>
/// Class that allows the player to rotates the camera pivot according to
/// the mouse position
/// </summary>
public class CameraRotation : MonoBehaviour
{
    /// <summary>
    /// x holds accumulated yaw and y holds pitch, passed to Euler as (pitch, yaw, 0).
    /// </summary>
    Vector3 _LocalRotation = Vector3.zero;
    Transform _XForm_Parent;

    void Start()
    {
        _XForm_Parent = transform.parent;
    }


    void FixedUpdate()
    {
        Cursor.visible = false;
        // Reapplied every physics step, so the cursor stays hidden and locked.
        Cursor.lockState = CursorLockMode.Locked;

        RotateCamera();
    }

    private void RotateCamera()
    {
        // Pitch is then clamped to ±89 degrees, so the view never reaches straight up or down.
        _LocalRotation.x += Input.GetAxis("Mouse X") * Controls.sensitivity;
        _LocalRotation.y -= Input.GetAxis("Mouse Y") * Controls.sensitivity;

        // clamp look rotation around x axis
        _LocalRotation.y = Mathf.Clamp(_LocalRotation.y, -89f, 89f);

        // compute look rotation
        Quaternion newRot = Quaternion.Euler(_LocalRotation.y, _LocalRotation.x, 0);

        // lerp rotation
        _XForm_Parent.rotation = Quaternion.Lerp(_XForm_Parent.rotation, newRot, 10);
    }
}
