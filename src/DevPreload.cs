/*
 * Loads the "0 preload" scene on waking when no object named "__app" exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DevPreload : MonoBehaviour
{
    private void Awake()
    {
        if (GameObject.Find("__app") == null)
        {
            SceneManager.LoadScene("0 preload");
        }
    }
}
