using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InsideObstacle : MonoBehaviour
{
    public GameObject Obstacle;

    // position of the ray that casts out to the light source from the camera 
    // POV
    public Transform rayCastPos;

    // starting platform don't work as intended cause teh game detects the
    // contact right after exiting it, a small delay fixes this
    IEnumerator ReactivateObstacleCoroutine()
    {
        // wait a little
        yield return new WaitForSeconds(0.5f);

        // Cleared only if it is still this obstacle, so a different starting obstacle set during
        // the wait is left alone. Until it is cleared, Player does not die on this obstacle.
        if (Jump.startingObjObstacle == Obstacle)
        {
            Jump.startingObjObstacle = null;
        }
    }

    // Start is called before the first frame update
    void Start()
    {   
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Create a delay before reactivating the obstacle
    /// </summary>
    public void ReactivateObstacle()
    {
        // The coroutine runs on this component, so it stops if this object is deactivated within
        // the 0.5 seconds.
        StartCoroutine(ReactivateObstacleCoroutine());
    }
}
