/*
 * Sends the player to the level select when they press up inside the exit trigger.
 */
using UnityEngine;

public class LevelExit : MonoBehaviour
{
    bool enteredExitOnce;

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "Player" && enteredExitOnce == false)
        {
            if (Input.GetAxisRaw("Vertical") > 0 || Input.GetButtonDown("Up"))
            {
                GameManager.instance.levelToLoad = "Level Select";
                StartCoroutine(GameManager.instance.LevelEndCo());
                // Set so the level-end coroutine starts only once while the player stays.
                enteredExitOnce = true;
            }        
        }
    }
}
