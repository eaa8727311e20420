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

    [Fact]
    public void LevelStart()
    {
        Play.Start();
        Assert.Equal(new Vector3(0, 1), Play.Player.transform.position);
        Assert.InRange(GameObject.Find("Main Camera").transform.position.y, 1f, 1.5f);
        Assert.Equal(0, AudioManager.instance.currentTrack);
        Assert.True(Play.Music.isPlaying);
        Assert.Same(Play.Music, AudioLoudnessTester.instance.audioSource);
        Assert.Equal(1, Time.timeScale);
        Assert.False(UIManager.instance.pauseScreen.activeSelf);

        Engine.Run(0.6f);
        Assert.False(UIManager.instance.blackScreen.activeSelf);
        Assert.Equal(0, UIManager.instance.blackScreen.GetComponent<UnityEngine.UI.Image>().color.a);
    }

    [Fact]
    public void Pause()
    {
        Play.Start();
        Play.Press("Pause");
        Assert.True(UIManager.instance.pauseScreen.activeSelf);
        Assert.False(Play.Music.isPlaying);
        Assert.Equal(0, Time.timeScale);

        UIManager.instance.optionsScreen.SetActive(true);
        Play.Press("Pause");
        Assert.False(UIManager.instance.pauseScreen.activeSelf);
        Assert.False(UIManager.instance.optionsScreen.activeSelf);
        Assert.True(Play.Music.isPlaying);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SceneFlow()
    {
        Play.Start();
        SceneManager.AddBuilder("Main Menu", () => new GameObject("Menu").AddComponent<DevPreload>());
        SceneManager.AddBuilder("0 preload", () =>
        {
            var app = new GameObject("__app");
            app.AddComponent<DDOL>();
            app.AddComponent<LoadFromPreload>().sceneToLoad = "Main Menu";
        });
        SceneManager.AddBuilder("Level Select", () =>
        {
            AudioManager audio = new GameObject("Audio").AddComponent<AudioManager>();
            audio.music = new[] { audio.gameObject.AddComponent<AudioSource>() };
            audio.music[0].clip = Level.ClickTrack(90, 5);
            audio.music[0].Play();
        });

        // Opened directly, the menu goes through the preload scene and comes back with __app kept.
        GameManager.instance.ReturnToMainMenu();
        Engine.Run(0.1f);
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("__app"));
        Assert.Null(GameObject.Find("Player"));

        new GameObject("Select").AddComponent<LevelSelect>().LevelToLoad(Level.sceneName);
        Engine.Run(0.1f);
        Assert.NotNull(GameObject.Find("Player"));
        GameManager.instance.ReturnToLevelSelect();
        Engine.Run(0.1f);
        Assert.Equal("Level Select", SceneManager.GetActiveScene().name);
        Assert.False(AudioManager.instance.music[0].isPlaying);
        Assert.NotNull(GameObject.Find("__app"));

        new GameObject("Manager").AddComponent<GameManager>().LoadLevel(Level.sceneName);
        Engine.Run(0.1f);
        Assert.Equal(Level.sceneName, SceneManager.GetActiveScene().name);
        GameManager.instance.QuitGame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ResetLevel()
    {
        Play.Start();
        GameObject player = Play.Player;
        AudioSource music = Play.Music;
        player.GetComponent<PlayerHealth>().SubtractLife(1);
        PlayerBulletPool.instance.AddAmmo(4);
        Play.Press("Pause");

        GameManager.instance.ResetLevel();
        Assert.False(music.isPlaying);
        Assert.Equal(3, player.GetComponent<PlayerHealth>().livesNumber);
        Assert.Equal(0, ScoreManager.instance.score);
        Assert.Equal(0, PlayerPrefs.GetInt("Ammo Amount"));
        Assert.Equal(1, Time.timeScale);

        Engine.Run(0.1f);
        Assert.True(player == null);
        Assert.NotNull(Play.Player);
        Assert.False(UIManager.instance.pauseScreen.activeSelf);
    }

    [Fact]
    public void Ammo()
    {
        Play.Start();
        PlayerBulletPool.instance.AddAmmo(5);
        PlayerBulletPool.instance.SubtractAmmo(2);
        Assert.Equal(3, PlayerPrefs.GetInt("Ammo Amount"));
        Assert.Equal("3", UIManager.instance.ammoText.text);
        PlayerBulletPool.instance.SetAmmoAmount(7);

        GameManager.instance.LoadLevel(Level.sceneName);
        Engine.Run(0.1f);
        Assert.Equal(7, PlayerBulletPool.instance.totalBulletsAmount);
        Assert.Equal("7", UIManager.instance.ammoText.text);
    }

    [Fact]
    public void Turns()
    {
        Play.Start();
        Assert.True(TurnManager.instance.isEnemyTurn);
        Assert.True(UIManager.instance.theirTurnText.activeSelf);
        Assert.False(UIManager.instance.yourTurnText.activeSelf);

        Play.UntilBeat();
        Assert.True(TurnManager.instance.isPlayerTurn);
        Assert.True(UIManager.instance.yourTurnText.activeSelf);
        Assert.False(UIManager.instance.theirTurnText.activeSelf);
        Play.UntilBeat();
        Assert.True(TurnManager.instance.isEnemyTurn);
        Assert.True(UIManager.instance.theirTurnText.activeSelf);
    }

    [Fact]
    public void EnemyMoves()
    {
        Play.Start();
        List<GameObject> bullets = ObjectPool.instance.bossBullets;
        Play.UntilBeat();
        Assert.Empty(bullets);
        Play.UntilBeat();
        Assert.InRange(bullets.Count(b => b.activeSelf), 1, 2);

        var spiral = GameObject.Find("Enemy").GetComponent<Spiral>();
        var doubleSpiral = GameObject.Find("Enemy").GetComponent<DoubleSpiral>();
        Vector2 Fire(Move move)
        {
            int before = bullets.Count(b => b.activeSelf);
            move.PrimaryMove();
            Assert.Equal(before + (move is DoubleSpiral ? 2 : 1), bullets.Count(b => b.activeSelf));
            return bullets.Last(b => b.activeSelf).GetComponent<Bullet>().bulDir;
        }
        Vector2 first = Fire(spiral), second = Fire(spiral);
        Assert.Equal(10, Math.Acos(first.x * second.x + first.y * second.y) * 180 / Math.PI, 2);
        Fire(doubleSpiral);
        GameObject[] pair = bullets.Where(b => b.activeSelf).TakeLast(2).ToArray();
        Assert.True(pair[0].GetComponent<Bullet>().bulDir + pair[1].GetComponent<Bullet>().bulDir == Vector2.zero);

        // Once a bullet is inactive, the next move takes it again instead of growing the pool.
        int size = bullets.Count;
        pair[0].SetActive(false);
        spiral.PrimaryMove();
        Assert.Equal(size, bullets.Count);
        Assert.True(pair[0].activeSelf);
    }

    [Fact]
    public void PlayerMovement()
    {
        Play.Start();
        var body = Play.Player.GetComponent<Rigidbody2D>();
        var animator = Play.Player.GetComponent<Animator>();
        Input.SetAxis("Horizontal", 1);
        Engine.Run(0.5f);
        // runSpeed 40, times the fixed step and 10.
        Assert.Equal(8, body.velocity.x, 2);
        Input.SetAxis("Vertical", -1);
        Engine.Run(0.5f);
        Assert.Equal(8 * 0.36f, body.velocity.x, 2);
        Assert.True(animator.GetBool("IsCrouching"));

        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Play.Press("Jump");
        Assert.Equal(12, body.velocity.y, 1);
        Assert.True(animator.GetBool("IsJumping"));
        Engine.Run(3);
        Assert.False(animator.GetBool("IsJumping"));
        Assert.Equal(1, Play.Player.transform.position.y, 2);
    }

    [Fact]
    public void OnBeatPlayerActions()
    {
        Play.Start();
        Play.UntilBeat();
        Engine.Run(0.4f);
        Play.Press("Shoot");
        Assert.Empty(PlayerBullets());
        Play.UntilBeat();
        Assert.Equal(8, PlayerBullets().Count);

        Engine.Step();
        Input.SetAxis("Horizontal", 1);
        Play.Press("Special");
        GameObject slideHitbox = PlayerHitboxManager.instance.slideHitbox;
        Assert.True(slideHitbox.activeSelf);
        Assert.True(slideHitbox.GetComponent<EmitOnContact>().canEmit);
        Engine.Run(0.4f);
        Assert.False(slideHitbox.activeSelf);
    }

    static List<Bullet> PlayerBullets() => Engine.FindActive<Bullet>().Where(b => b.gameObject.layer == LayerMask.NameToLayer("Player Bullet")).ToList();

    [Fact]
    public void PlayerShooting()
    {
        Play.Start();
        Vector2 start = Play.Player.transform.position;
        ShootController2D.instance.PatternShoot();
        List<Bullet> ring = PlayerBullets();
        Assert.Equal(8, ring.Count);
        Assert.Equal(8, ring.Select(b => b.bulDir.ToString()).Distinct().Count());
        Engine.Run(1);
        Assert.All(ring, b => Assert.Equal(1, Vector3.Dot(((Vector2)b.transform.position - start).normalized, b.bulDir), 3));

        // An on-beat slide arms the slide hitbox, whose next contact shoots once.
        Level.Box("Wall", "Wall", (Vector2)Play.Player.transform.position + new Vector2(1.4f, -0.5f), new Vector2(0.5f, 1), false);
        Play.UntilBeat();
        Input.SetAxis("Horizontal", 1);
        Play.Press("Special");
        Assert.Equal(16, PlayerBullets().Count);
        Assert.False(PlayerHitboxManager.instance.slideHitbox.GetComponent<EmitOnContact>().canEmit);
    }

    [Fact]
    public void BeatProps()
    {
        Play.Start(extra: () =>
        {
            var prefabs = new GameObject("Mob Prefabs");
            prefabs.SetActive(false);
            GameObject mob = Level.Object("Mob", "Enemy", Vector2.zero, prefabs.transform);
            mob.AddComponent<Mob>();
            Engine.SetField(new GameObject("Mob Pool").AddComponent<MobSpawnPool>(), "pooledMob", new[] { mob });
            Level.Object("Spawner", "Default", new Vector2(5, 3)).AddComponent<AudioSyncSpawn>();
            GameObject egg = Level.Object("Egg", "Bullet", new Vector2(-5, 5));
            egg.AddComponent<Animator>();
            egg.AddComponent<AnimationManager>();
            egg.AddComponent<Bullet>();
            egg.AddComponent<AudioSyncMorph>().objectToGet = "Bullet";
        });
        GameObject enemy = GameObject.Find("Enemy");
        GameObject egg = GameObject.Find("Egg");
        egg.GetComponent<Bullet>().SetMoveDirection(new Vector2(1, 0));
        var angles = new List<float>();
        for (int i = 0; i < 4; i++)
        {
            Play.UntilBeat();
            Engine.Run(0.1f);
            angles.Add(enemy.transform.localEulerAngles.z);
            // The egg lives a second before it may swap on a beat, which is the third one.
            Assert.Equal(i < 2, egg.activeSelf);
        }
        // rotateStep 15 is added on every beat, and the enemy turns to it on the enemy's beats.
        Assert.Equal(new[] { 0f, 30f, 30f, 60f }, angles.Select(a => (float)Math.Round(a)));
        Assert.Equal(4, Engine.FindActive<Mob>().Count(m => m.transform.position == new Vector3(5, 3)));
        Assert.Contains(ObjectPool.instance.bossBullets, b => b.activeSelf && b.GetComponent<Bullet>().bulDir == new Vector2(1, 0)
            && (b.transform.position - egg.transform.position).magnitude < 0.1f);
    }

    [Fact]
    public void Bullets()
    {
        Play.Start();
        Engine.Run(1);
        GameObject bullet = ObjectPool.instance.GetObject("Bullet");
        bullet.transform.position = new Vector2(-5, 6);
        bullet.SetActive(true);
        bullet.GetComponent<Bullet>().SetMoveDirection(new Vector2(1, 0));
        float travelled = 0;
        for (int i = 0; i < 50; i++)
        {
            travelled += AudioLoudnessTester.instance.clipLoudness * Time.fixedDeltaTime;
            Engine.Step();
        }
        Assert.True(travelled > 0);
        Assert.Equal(-5 + travelled, bullet.transform.position.x, 3);
        AudioManager.instance.StopMusic(0);
        Engine.Step();
        Vector3 stopped = bullet.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(0, AudioLoudnessTester.instance.clipLoudness);
        Assert.True(bullet.transform.position == stopped);

        Level.Box("Wall", "Wall", bullet.transform.position, new Vector2(1, 1), false);
        Engine.Step();
        Assert.True(bullet.GetComponent<Animator>().GetBool("IsDead"));
        Engine.Run(0.3f);
        Assert.False(bullet.activeSelf);

        GameObject timedOut = ObjectPool.instance.GetObject("Bullet");
        timedOut.GetComponent<Bullet>().liveTime = 0.5f;
        timedOut.transform.position = new Vector2(-5, 8);
        timedOut.SetActive(true);
        Engine.Run(0.7f);
        Assert.True(timedOut.activeSelf);
        Engine.Run(0.1f);
        Assert.False(timedOut.activeSelf);
    }
}
