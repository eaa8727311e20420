using UnityEngine;

/// <summary>
/// This holds no state; Unity still calls its empty Update.
/// </summary>
public class GameState : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
    }
}
