using UnityEngine;

public class Enemy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerExit(Collider other)
    {
        // Only the creature currently possessed reacts. Once the player leaves it, the creature is
        // released and deactivated.
        if (other.GetComponent<Player>() != null && Jump.possessed == gameObject)
        {
            Jump.possessed = null;
            gameObject.SetActive(false);
        }
    }
}
