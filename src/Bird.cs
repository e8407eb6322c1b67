using System.Collections.Generic;
using UnityEngine;

public class Bird : MonoBehaviour
{
    [SerializeField]
    public List<Transform> transforms;

    public float speed = 10;
    public bool isCircle;

    /// <summary>
    /// Index 0 is the bird's own start position, followed by the listed transforms in order.
    /// </summary>
    private List<Vector3> positions = new List<Vector3>();
    private int posIndex;

    /// <summary>
    /// Every axis must be within 0.2 units of the target for the point to count as reached.
    /// </summary>
    private float posMargin = 0.2f;
    private int increment = 1;

    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        // init the positions of the bird 
        positions.Add(transform.position);
        for (int i = 0; i < transforms.Count; i++)
        {
            positions.Add(transforms[i].position);
        }

        // cache the Rigidbody
        rb = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// The bird starts at positions[0], so the first step already counts as arrival and sets the
    /// first velocity. Velocity is only set here, on arrival.
    /// </summary>
    void FixedUpdate()
    {
        // if the bird is close to the position then go to the next position
        if (IsCloseToPos())
        {
            GoToNextPos();
        }
    }

    // check if the bird is close to its objective
    private bool IsCloseToPos()
    {
        return (transform.position.x < positions[posIndex].x + posMargin
            && transform.position.x > positions[posIndex].x - posMargin
            && transform.position.y < positions[posIndex].y + posMargin
            && transform.position.y > positions[posIndex].y - posMargin
            && transform.position.z < positions[posIndex].z + posMargin
            && transform.position.z > positions[posIndex].z - posMargin);
    }

    // make the bird look to the next position and advance
    private void GoToNextPos()
    {
        // increment the index
        ChangeIndex();

        // set its rotation
        Quaternion directionQuaternion = Quaternion.LookRotation(positions[posIndex] -
            transform.position, transform.up);
        // A Slerp factor of 1 sets the rotation outright, so the velocity below follows the new
        // heading at once.
        transform.rotation = Quaternion.Slerp(transform.rotation, directionQuaternion, 1);

        // set its velocity
        rb.velocity = transform.forward * speed;
    }

    // Change the index of the position
    private void ChangeIndex()
    {
        // With isCircle the index wraps to 0 after the last point. Otherwise it ping-pongs; three
        // points give 0, 1, 2, 1, 0, 1.
        if (posIndex == positions.Count - 1)
        {
            if (isCircle)
            {
                posIndex = -1;
            }
            else
            {
                increment = -increment;
            }
        }
        if (!isCircle && (increment == -1 && posIndex == 0))
        {
            increment = -increment;
        }

        posIndex += increment;
    }
}
