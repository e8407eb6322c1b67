using UnityEngine;

/// <summary>
/// Class triggered by a trigger, the hedgehog will try its best to look at the player within
/// a margin.
/// </summary>
public class Hedgehog : MonoBehaviour
{
    private GameObject player;

    private float rotationSpeed = 0.3f;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Player>().gameObject;
    }

    void FixedUpdate()
    {
        Vector3 dir = player.transform.position - transform.position;
        // Flattened to the horizontal plane so only yaw changes.
        dir = new Vector3(dir.x, 0, dir.z);
        // Measured from -forward to the player, so turning by its sign brings the negative forward
        // axis to face the player. The ±5 degree dead zone avoids jitter, and each physics step
        // turns 0.3 degrees.
        float angle = Vector3.SignedAngle(-transform.forward, dir, Vector3.up);

        if (angle > 5)
        {
            transform.Rotate(Vector3.up, rotationSpeed);
        }
        else if (angle < -5)
        {
            transform.Rotate(Vector3.up, -rotationSpeed);
        }
    }
}
