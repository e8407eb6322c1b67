using UnityEngine;

/// <summary>
/// Class that moves the player on jump's end
/// </summary>
public class Jump : MonoBehaviour
{
    // jump properties
    private float jumpForce = 2;
    /// <summary>
    /// Shared static state read by the camera, movement and hazard scripts. Player.Respawn clears
    /// the three flags.
    /// </summary>
    public static bool isJumping;
    public static bool isJumpPreview;
    public static bool isPossessing;
    public static GameObject possessed;
    public static GameObject startingObjObstacle;

    public GameObject cameraObj;

    public GameObject deerMeshs;

    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // skip if the character is not supposed to jump
        if (isJumpPreview && Input.GetKeyUp(Controls.jump))
        {
            // Releasing the key only launches if a preview is running.
            JumpToDirection();
        }

        // rotates the player to the direction its going
        if (isJumping)
        {
            // LookRotation needs a non-zero vector, so facing only updates above 0.1 speed.
            if (rb.velocity.magnitude > 0.1f)
            {
                transform.rotation = Quaternion.LookRotation(rb.velocity);
            }
        }


        // if the player is possessing a health object, he can preview 
        // the jump direction before launching it again
        if (isPossessing)
        {
            if (Input.GetKeyDown(Controls.jump))
            {
                cameraObj.GetComponent<JumpPreview>().StartJumpPreview();
            }

            // While possessing, the player is pinned to the creature each frame and has no
            // velocity of its own.
            transform.position = possessed.transform.position;
            rb.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Jumps towards the desired direction
    /// </summary>
    private void JumpToDirection()
    {
        // The preview must end first. JumpPreview zeroes velocity on every physics step while it
        // runs and would cancel the launch.
        cameraObj.GetComponent<JumpPreview>().EndJumpPreview();
        isJumping = true;

        // For example, speed 5 gives 10 units per second, and the 15 cap gives 30.
        rb.velocity = JumpPreview.jumpDirection
            * GroundMovements.speed * jumpForce;

        // little "hack" to make the player jump higher
        transform.position += transform.up * 0.5f;

        // deactivate possession
        if (isPossessing)
        {
            deerMeshs.SetActive(true);
            isPossessing = false;
            if (possessed.GetComponent<InsideObstacle>()) possessed.GetComponent<InsideObstacle>().ReactivateObstacle();
        }
    }

    /// <summary>
    /// Player possesses a possessible target when hitting it
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Only layer 6 triggers lead to possession.
        if (other.gameObject.layer == 6)
        {
            Possess(other.gameObject);
        }
    }

    /// <summary>
    /// Move the player to the position of the objected posseded
    /// </summary>
    public void Possess(GameObject possessedObj)
    {
        transform.position = possessedObj.transform.position;
        rb.velocity = Vector3.zero;

        possessed = possessedObj;
        deerMeshs.SetActive(false);
        if (possessedObj.GetComponent<InsideObstacle>()) startingObjObstacle = possessedObj.GetComponent<InsideObstacle>().Obstacle;

        // Ends any jump, so facing no longer follows velocity. The deer meshes stay hidden until
        // the next launch.
        isJumping = false;
        isPossessing = true;
    }
}
