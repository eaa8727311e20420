using UnityEngine;

public class Mob : MonoBehaviour
{
    public string mood = "Calm";
    private string startMood;

    void Awake()
    {
        startMood = mood;
    }

    /// <summary>
    /// Happy wins over hurt; with neither the mob goes back to the mood it started with.
    /// </summary>
    public void SetEmotion(bool isHappy, bool isHurt)
    {
        if (isHappy)
            mood = "Happy";
        else if (isHurt)
            mood = "Hurt";
        else
            mood = startMood;
    }
}
