using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test for each job of the game, named after it.
/// </summary>
public class JobTests
{
    [Fact]
    public void BeatTiming()
    {
        Play.Start(Level.ClickTrack(100, 30));
        Assert.Equal(0.6f, BPMManager.instance.beatSeconds, 3);

        var beatTimes = new List<float>();
        for (int i = 0; i < 300; i++)
        {
            bool turn = TurnManager.instance.isEnemyTurn;
            Engine.Step();
            if (turn != TurnManager.instance.isEnemyTurn)
                beatTimes.Add(Play.Music.time);
        }
        // 6 s of track, one beat per 0.6 s, each in the frame that passes bias + k * 0.6.
        Assert.Equal(10, beatTimes.Count);
        Assert.All(beatTimes, t => Assert.InRange((t - 0.02f) % 0.6f, 0f, 0.021f));

        AudioManager.instance.inputBias.text = "250";
        AudioManager.instance.SetBias(AudioManager.instance.inputBias);
        Play.UntilBeat();
        Assert.InRange((Play.Music.time - 0.25f) % 0.6f, 0f, 0.021f);

        GameManager.instance.PauseUnpause();
        bool pausedTurn = TurnManager.instance.isEnemyTurn;
        Engine.Run(2);
        Assert.Equal(pausedTurn, TurnManager.instance.isEnemyTurn);

        AudioManager.instance.inputBias.text = "soon";
        Assert.Throws<FormatException>(() => AudioManager.instance.SetBias(AudioManager.instance.inputBias));
        Assert.Equal(250, AudioManager.instance.bias);
    }
}
