using UnityEngine;

public class GroundMovements : MonoBehaviour
{
    private float minSpeed = 5;
    private float maxSpeed = 15;

    // increments the force stick to the ground
    private float stickToGroundForce = 0.5f;


    /// <summary>
    /// Static so Jump can read it for the launch velocity. It is clamped to 5–15 at the start of
    /// each frame.
    /// </summary>
    public static float speed;
    public Transform cameraTransform;
    /// <summary>
    /// Needs at least three entries; indices 0, 1 and 2 are the front, left and right probes.
    /// </summary>
    public Transform[] GroundChecks;

    private Rigidbody rb;
    private Vector3 groundNormal;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Clamp before anything else. A turn later in the frame can push speed below 5, and the
        // next frame corrects it.
        ClampSpeed();
        UpdateGroundNormal();

        // Ground movement and starting a preview are skipped while airborne, jumping or already
        // previewing.
        if (IsGrounded() && !Jump.isJumping && !Jump.isJumpPreview)
        {
            if (Input.GetKeyDown(Controls.jump))
            {
                FindObjectOfType<JumpPreview>().StartJumpPreview();
            }

            PutFeetOnGround();
            Move();
        }
    }

    /// <summary>
    /// Determines if the player is grounded by casting rays from differents pharsing
    /// throughout the body of the character
    /// </summary>
    private bool IsGrounded()
    {
        // cast a ray from the front part
        int mask = LayerMask.GetMask("Platform");

        // A hit from any one of the three 0.6-unit rays on the Platform layer counts as grounded.
        return Physics.Raycast(GroundChecks[0].position, -GroundChecks[0].up, 0.6f, mask)
            || Physics.Raycast(GroundChecks[1].position, -GroundChecks[1].up, 0.6f, mask)
            || Physics.Raycast(GroundChecks[2].position, -GroundChecks[2].up, 0.6f, mask);
    }

    // clamps the speed within range
    private void ClampSpeed()
    {
        if (speed < minSpeed)
        {
            speed = minSpeed;
        }
        if (speed > maxSpeed)
        {
            speed = maxSpeed;
        }
    }

    // Computes the direction and calls to move in that direction
    private void Move()
    {
        Vector3 forward = GetForwardDirection();
        Vector3 newDirection = Vector3.zero;

        // add forward
        if (Input.GetKey(Controls.forward))
        {
            newDirection += forward;
        }
        // add backward
        if (Input.GetKey(Controls.back))
        {
            newDirection += -forward;
        }
        // add right
        if (Input.GetKey(Controls.right))
        {
            // Sideways directions are the forward direction rotated 90 degrees about the ground
            // normal, so strafing stays on the surface.
            newDirection += Quaternion.AngleAxis(90, groundNormal) * forward;
        }
        // add left
        if (Input.GetKey(Controls.left))
        {
            newDirection += Quaternion.AngleAxis(-90, groundNormal) * forward;
        }

        // compute speed
        if (Input.GetKeyUp(Controls.forward) || Input.GetKeyUp(Controls.back) || Input.GetKeyUp(Controls.right)
            || Input.GetKeyUp(Controls.left))
        {
            // reset the speed
            speed = minSpeed;

            // stop the player
            rb.velocity = Vector3.zero;
        }

        // Releasing any one movement key has already reset speed and stopped the body, even if
        // other keys are still held. Opposite keys cancel to zero, and this threshold keeps
        // LookRotation from getting a zero vector.
        if (newDirection.magnitude > 0.01f)
        {
            MoveToDirection(newDirection.normalized);
        }

        // slow down the player depending on the angle difference
        DecelerateAccordingToRotation(newDirection);
    }

    // returns the forward direction
    private Vector3 GetForwardDirection()
    {
        // Projecting the camera view onto the ground plane keeps movement along slopes and walls.
        return Vector3.ProjectOnPlane(cameraTransform.forward, groundNormal).normalized;
    }

    // updates the value of the direction depending on where the character is standing
    private void UpdateGroundNormal()
    {
        // init normals
        int mask = LayerMask.GetMask("Platform");


        // A missed ray leaves its RaycastHit at default, with a null transform, so it adds
        // nothing.
        RaycastHit hit1, hit2, hit3;

        // check front collision
        Physics.Raycast(GroundChecks[0].position, -GroundChecks[0].up, out hit1, 0.6f, mask);
        // check left collision
        Physics.Raycast(GroundChecks[1].position, -GroundChecks[1].up, out hit2, 0.6f, mask);
        // checkt right collision
        Physics.Raycast(GroundChecks[2].position, -GroundChecks[2].up, out hit3, 0.6f, mask);


        // adjusts the normals
        groundNormal = transform.up;
        // Starting from the body's up keeps a valid result when all rays miss. Upright on flat
        // ground with three hits, the sum is (0, 4, 0), which normalizes to up.
        if (hit1.transform != null)
        {
            groundNormal += hit1.normal;
        }
        if (hit2.transform != null)
        {
            groundNormal += hit2.normal;
        }
        if (hit3.transform != null)
        {
            groundNormal += hit3.normal;
        }

        groundNormal = groundNormal.normalized;
    }

    /// <summary>
    /// slow down the player given a direction, the angle between the new direction and the previous
    /// determines by how much units the player is gonna be decelerated
    /// </summary>
    private void DecelerateAccordingToRotation(Vector3 newDirection)
    {
        // Measured around world up. A 90-degree turn costs 5 units of speed and a full reversal
        // costs 10.
        float angle = Mathf.Abs(Vector3.SignedAngle(transform.forward, newDirection, Vector3.up));
        speed -= angle/18;
    }

    /// <summary>
    /// Moves to the desired direction and sticks it to the ground
    /// </summary>
    private void MoveToDirection(Vector3 direction)
    {
        // Velocity is set outright each frame, then speed grows 0.03 per frame, so going from 5 to
        // 15 takes about 334 moving frames.
        LookAt(direction);

        // apply movement
        rb.velocity = direction * speed;

        // increments speed
        speed += 0.03f;

        // slowly stick to the ground
        StickToTheGround();
    }

    /// <summary>
    /// make the player look at the desired direction
    /// </summary>
    /// <param name="direction"></param>
    private void LookAt(Vector3 direction)
    {
        transform.rotation = Quaternion.Slerp(transform.rotation,
            Quaternion.LookRotation(direction, transform.up), 0.15f);
    }

    /// <summary>
    /// stick the player to the ground progressively
    /// </summary>
    private void StickToTheGround()
    {
        // Adds 0.5 toward the surface on each move frame, pressing the body onto tilted or curved
        // ground.
        rb.velocity += -groundNormal * stickToGroundForce;
    }

    // Put the player feet on the ground
    private void PutFeetOnGround()
    {
        Vector3 direction = Vector3.Lerp(transform.up, groundNormal, 0.15f);
        // Tilts up 15% of the way toward the ground normal each frame. Pre-multiplying applies the
        // smallest world-space rotation that does this.
        transform.rotation = Quaternion.FromToRotation(transform.up, direction) * transform.rotation;
    }

    // Reset all velocities
    private void Stop()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Only called when a contact ends a jump.
        Jump.isJumping = false;
    }

    // Rotate the player to be align with the ground normal of the target platform
    private void RotateToGround(Vector3 collisionPoint)
    {
        // cast a ray to get the ground normal
        RaycastHit hit;
        Vector3 pos = transform.position + transform.up * 0.5f;
        int mask = LayerMask.GetMask("Platform");
        // Casts from half a unit above the body toward the contact point, up to 10 units, on the
        // Platform layer only.
        Physics.Raycast(pos, collisionPoint - pos, out hit, 10.0f, mask);

        // adjust the rotation to the ground normal
        Vector3 direction = Vector3.Lerp(transform.up, hit.normal, 0.15f);
        transform.rotation = Quaternion.FromToRotation(transform.up, direction) * transform.rotation;
    }

    private void OnCollisionStay(Collision collision)
    {
        // Only layer 3 contacts end a jump or realign the body.
        if (collision.gameObject.layer == 3)
        {
            // reset velocity
            if (Jump.isJumping)
            {
                Stop();
            }

            // if the player is not grounded, help it to land on
            // its feet
            if (!IsGrounded()) RotateToGround(collision.contacts[0].point);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Same handling as OnCollisionStay, so a landing is caught on the very first contact
        // frame.
        if (collision.gameObject.layer == 3)
        {
            // reset velocity
            if (Jump.isJumping)
            {
                Stop();
            }

            // if the player is not grounded, help it to land on
            // its feet
            if (!IsGrounded()) RotateToGround(collision.contacts[0].point);
        }
    }
}
