using UnityEngine;

public class InstantDeath : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        Debug.Log("You fell");

        // Every trigger logs, but only Player-tagged objects die. Health needs a coroutine named
        // Die that takes one argument.
        if (col.gameObject.tag == "Player")
        {
            col.gameObject.GetComponent<Health>().StartCoroutine("Die", 1);
        }
    }
}
