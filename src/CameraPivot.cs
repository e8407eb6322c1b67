/*
 * Keeps this object at the player's starting offset, re-expressed in the player's own axes each
 * physics step.
 */
using UnityEngine;

public class CameraPivot : MonoBehaviour
{
    private GameObject player;
    private Vector3 deviation;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Player>().gameObject;
        // The offset is captured once in world space, so it depends on the player's rotation at
        // start.
        deviation = transform.position
            - player.transform.position;
    }

    void FixedUpdate()
    {
        Vector3 camPos = deviation.x * player.transform.forward
            + deviation.y * player.transform.up
            + deviation.z * player.transform.right;

        if (Jump.isJumpPreview)
        {
            // Lowers the pivot 1.5 units along the player's up axis while the jump preview runs.
            camPos += player.transform.up * -1.5f;
        }

        transform.position = player.transform.position + camPos;

    }
}
