using UnityEngine;

public class Boss : MonoBehaviour
{
    [HideInInspector] public bool isBeaten = false;
    // Start is called before the first frame update
    void Start()
    {
        isBeaten = false;
        // This relies on BossManager's Awake having set instance before any Start runs.
        BossManager.instance.bosses.Add(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SpawnExit()
    {
        if (isBeaten == true)
        {
            Instantiate(GameManager.instance.levelExit, transform.position, Quaternion.identity);
            // Clearing isBeaten keeps a second call from spawning another exit.
            isBeaten = false;
        }
        
    }
}
