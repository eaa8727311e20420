using UnityEngine;

public class OpenDoorOnDeath : MonoBehaviour
{
    public Door[] doorsToOpen = new Door[10];
    Health health;

    // Start is called before the first frame update
    void Start()
    {
        health = GetComponent<Health>();
    }

    // Update is called once per frame
    void Update()
    {
        // The doors are opened once, the first frame lives are zero or below. Every slot in
        // doorsToOpen must hold a door.
        if (health.livesNumber <= 0)
        {
            for (int i = 0; i < doorsToOpen.Length; i++)
            {
                doorsToOpen[i].keepDoorsOpen = true;
                doorsToOpen[i].StartCoroutine("MoveDoor", doorsToOpen[i].openPosition);
            }
            enabled = false;
        }
    }
}
