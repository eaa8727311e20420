/// <summary>
/// Score whose Awake stores it in the static instance, so other code reaches the score there.
/// </summary>
public class ScoreManager : Score
{
    public static ScoreManager instance;

    void Awake()
    {
        instance = this;
    }
}
