using UnityEngine;

public class DeactivateKillOnContact : MonoBehaviour
{
    public KillOnContact killOnContact;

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
        // only player can trigger Kill on Contact
        if (other.GetComponent<Player>() == null) return;

        // Stays disabled afterwards; nothing here turns the linked hazard back on.
        killOnContact.isDisabled = true;
    }
}
