using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMovements : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Spreads the distance over 50 frames. For example, 10 units moves 0.2 per frame.
    /// </summary>
    public IEnumerator MoveForward(float distance)
    {
        for (int i = 0; i < 50; i++)
        {
            transform.position += transform.forward * distance / 50;
            yield return null;
        }
    }
}
