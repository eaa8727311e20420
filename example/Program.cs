using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does what Unity's player does with the level scene: loads it and plays it through its song,
/// from the WAV file named on the command line or from a click track made here.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        AudioClip song = args.Length > 0 ? new WWW(args[0]).GetAudioClip() : Level.ClickTrack(120, 10);
        Level.NameLayers();
        SceneManager.AddBuilder(Level.sceneName, () => Level.Build(song));
        SceneManager.LoadScene(Level.sceneName);
        Engine.Step();
        bool playerTurn = false;
        while (!AudioManager.instance.currentMusicEnded)
        {
            Engine.Step();
            // Turns are not logged by the game, so the run reports each flip it sees.
            if (TurnManager.instance.isPlayerTurn != playerTurn)
            {
                playerTurn = TurnManager.instance.isPlayerTurn;
                int flying = ObjectPool.instance.bossBullets.Count(bullet => bullet.activeSelf);
                Console.WriteLine(Time.time.ToString("0.00") + " s: " + (playerTurn ? "your turn" : "their turn") + ", " + flying + " enemy bullets flying");
            }
        }
        Engine.Run(0.1f);

        Console.WriteLine("Score (hits taken): " + ScoreManager.instance.score);
        Console.WriteLine("Congratulation: " + GameObject.Find("Player").GetComponent<CongraluateOnSongEnd>().congratsText.text);
        return 0;
    }
}
