using UnityEngine;

public class Dig : MonoBehaviour
{
    public GameObject hitbox;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Special with no directional input held enables the slide hitbox for 0.1 seconds.
        if (Input.GetButtonDown("Special") && Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0)
        {
            StartCoroutine(PlayerHitboxManager.instance.ActivateHitbox(.1f, PlayerHitboxManager.instance.slideHitbox));
        }
    }
}
