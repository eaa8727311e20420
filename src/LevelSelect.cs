using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The level string must match a scene name in the build settings.
    /// </summary>
    public void LevelToLoad(string level)
    {
        SceneManager.LoadScene(level);
    }
}
