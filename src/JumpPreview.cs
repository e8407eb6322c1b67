using UnityEngine;

/// <summary>
/// Class that rotates the player and identifies the direction it will be going
/// to when the jump will be performed
/// </summary>
public class JumpPreview : MonoBehaviour {

    private GameObject player;
    private Rigidbody rb;
    private Transform pivot;
    public static Vector3 jumpDirection;

    public static float maxDistance = 100f;

    // Use this for initialization
    void Start () {
        pivot = transform.parent;
        player = FindObjectOfType<Player>().gameObject;
        rb = player.GetComponent<Rigidbody>();
    }
	
	void FixedUpdate () {
		if (Jump.isJumpPreview)
        {
            // While previewing, the player is held still every physics step. A launch velocity
            // only survives once the preview flag is off.
            rb.velocity = Vector3.zero;

            FindClosestToCenter();

            player.transform.rotation = Quaternion.Slerp(player.transform.rotation,
                Quaternion.LookRotation(jumpDirection, transform.up), 0.15f);
        }
	}

    // find the point the player will jump towards
    private void FindClosestToCenter()
    {
        // Fallback target when nothing is hit. The jump direction runs from the player to this
        // point, not along the camera view.
        Vector3 closestPoint = transform.position + transform.forward * maxDistance;

        // raycast from the camera
        RaycastHit[] hits = Physics.RaycastAll(transform.position, transform.forward,
            maxDistance);

        // check all hit platforms
        float minDistance = maxDistance;
        // Keeps the nearest hit beyond the player. Hits lying between the camera and the player,
        // including the player's own collider, are skipped.
        for (int i = 0; i < hits.Length; i++)
        {
            Vector3 entryPoint = hits[i].point;

            // if the point is in between the player and the camera, ignore it
            if (IsInBetween(entryPoint, transform.position, player.transform.position)) continue;

            float distance = Vector3.Distance(transform.position, entryPoint);
            if (distance < minDistance)
            {
                closestPoint = entryPoint;
                minDistance = distance;
            }
        }

        // update the player's jump direction
        jumpDirection = (closestPoint - player.transform.position).normalized;
    }

    // Called when the player presses the key to prepare for a jump
    public void StartJumpPreview()
    {
        Jump.isJumpPreview = true;
    }

    // Called when the player release the key to apply the jump
    public void EndJumpPreview()
    {
        Jump.isJumpPreview = false;
    }

    // check if a point is within two other points
    private bool IsInBetween(Vector3 p1, Vector3 p2, Vector3 p3)
    {
        // True when p1 projects strictly between p2 and p3 along their segment. It need not lie on
        // the line, so a point beside the segment's midpoint also passes.
        return Vector3.Dot(p1 - p2, p3 - p2) > 0 && Vector3.Dot(p1 - p3, p2 - p3) > 0;
    }
}
