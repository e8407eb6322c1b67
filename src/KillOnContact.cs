using UnityEngine;

public class KillOnContact : MonoBehaviour
{
    public bool isDisabled;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Player>() != null && !isDisabled)
        {
            // Velocity is cleared before respawning so the player doesn't carry momentum to the
            // spawn point.
            other.GetComponent<Rigidbody>().velocity = Vector3.zero;
            Player.Death();
        }
    }
}
