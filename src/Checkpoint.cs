using UnityEngine;

public class Checkpoint : MonoBehaviour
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
        if (col.gameObject.tag == "Player")
        {
            // Stored in PlayerPrefs so the flag and position outlive scene reloads; each later
            // checkpoint overwrites the previous one.
            PlayerPrefs.SetInt("Reached Checkpoint", 1);
            PlayerPrefs.SetFloat("CheckpointX", transform.position.x);
            PlayerPrefs.SetFloat("CheckpointY", transform.position.y);
            Debug.Log("Checkpoint Saved");
        }
    }
}
