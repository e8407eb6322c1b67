using UnityEngine;

/// <summary>
/// Class that defines the behaviours of the main player
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// Static so Death can be called without a reference. Set from Start, so a Player must have
    /// started before Death is used.
    /// </summary>
    public static Vector3 spawn;
    private static GameObject player;
    private static Jump jump;

    // Start is called before the first frame update
    void Start()
    {
        player = gameObject;

        // save spawn point
        spawn = transform.position;
        jump = GetComponent<Jump>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static void Death()
    {
        Respawn();
    }

    private static void Respawn()
    {
        // The position, the velocity and the jump flags are reset here.
        player.transform.position = spawn;
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Jump.isJumping = false;
        Jump.isJumpPreview = false;
        Jump.isPossessing = false;
    }

    // Handles player collision with obstacles
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 7 )
        {
            // Layer 7 triggers kill the player, except for the current starting obstacle.
            if (other.gameObject != Jump.startingObjObstacle) Death();
        }
    }
}
