using UnityEngine;

/// <summary>
/// The hits the player has taken in this level.
/// </summary>
public class Score : MonoBehaviour
{
    public int score;
}
