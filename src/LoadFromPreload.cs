/*
 * Loads the scene named in sceneToLoad as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadFromPreload : MonoBehaviour
{
    public string sceneToLoad;

    private void Start()
    {
        SceneManager.LoadScene(sceneToLoad);
        
    }
}
