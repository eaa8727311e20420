using System.Collections;
using UnityEngine;

/// <summary>
/// Each life the player loses counts as a hit in the score; when the player dies the level restarts.
/// </summary>
public class PlayerHealth : Health
{
    public override void SubtractLife(int amount)
    {
        base.SubtractLife(amount);
        ScoreManager.instance.score += amount;
    }

    public void ResetLives()
    {
        livesNumber = maxLivesNumber;
    }

    public override IEnumerator Die(int seconds)
    {
        livesNumber = 0;
        yield return new WaitForSeconds(seconds);
        GameManager.instance.ResetLevel();
    }
}
