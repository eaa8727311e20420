using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game keeps static instances, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's level on a fresh stand-in and drives it with frames and input.
/// </summary>
public static class Play
{
    public static GameObject Player => GameObject.Find("Player");
    public static AudioSource Music => AudioManager.instance.music[AudioManager.instance.currentTrack];

    /// <summary>
    /// Loads the level, with what extra adds to the scene, and runs its first frame.
    /// </summary>
    public static void Start(AudioClip song = null, Action extra = null)
    {
        Engine.Reset();
        Level.NameLayers();
        song = song ?? Level.ClickTrack(120, 30);
        SceneManager.AddBuilder(Level.sceneName, () =>
        {
            Level.Build(song);
            extra?.Invoke();
        });
        SceneManager.LoadScene(Level.sceneName);
        Engine.Step();
        Engine.Step();
    }

    public static List<Bullet> PlayerBullets() => Engine.FindActive<Bullet>().Where(b => b.gameObject.layer == LayerMask.NameToLayer("Player Bullet")).ToList();

    public static GameObject Fire(GameObject bullet, Vector2 at)
    {
        bullet.transform.position = at;
        bullet.SetActive(true);
        return bullet;
    }

    public static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Step();
        Input.SetButton(button, false);
    }

    /// <summary>
    /// Runs frames up to and including the one in which the turn flips, which is a beat.
    /// </summary>
    public static void UntilBeat()
    {
        bool enemyTurn = TurnManager.instance.isEnemyTurn;
        for (int i = 0; i < 100 && TurnManager.instance.isEnemyTurn == enemyTurn; i++)
            Engine.Step();
    }
}
