using UnityEngine;

public class Controls : MonoBehaviour
{
    public static KeyCode jump = KeyCode.Space;
    /// <summary>
    /// Read directly as static fields by the movement and jump scripts, so a change applies at the
    /// next input check.
    /// </summary>
    public static KeyCode forward = KeyCode.Z;
    public static KeyCode back = KeyCode.S;
    public static KeyCode left = KeyCode.Q;
    public static KeyCode right = KeyCode.D;

    /// <summary>
    /// Multiplies the raw mouse axes on every physics step.
    /// </summary>
    public static float sensitivity = 5;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
