/*
 * Runs the game's scripts on the UnityEngine types under stubs, one xUnit fact per job of the
 * game. Most facts build the test level with Play.Start, sometimes with extra objects added to the
 * scene by a callback, while LevelGeneration and Cursor start from Engine.Reset instead. Time is
 * then driven with Engine.Step (one 0.02 s fixed step), Engine.Run (seconds) or Play.UntilBeat,
 * and input comes from Input.SetAxis, Input.SetButton and Play.Press. Results are read from the
 * managers' static instance fields, objects found by name and PlayerPrefs. Scenes come from
 * builders registered with SceneManager.AddBuilder and load at the end of a frame, so a test runs
 * the engine before it looks at a newly loaded scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NAudio.Wave;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the game, named after it.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The turn flag flips once per beat, so the loop records the music time of every frame in
    /// which it changed; 300 steps of 0.02 s cover 6 s of the track.
    /// </summary>
    [Fact]
    public void BeatTiming()
    {
        Play.Start(Level.ClickTrack(100, 30));
        // 100 BPM gives 60 / 100 = 0.6 s per beat.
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
        // Subtracting the 0.02 s default bias and taking the rest modulo 0.6 must leave at most
        // one 0.02 s step plus rounding, so each beat lands in the first frame at or after bias +
        // k × 0.6.
        Assert.All(beatTimes, t => Assert.InRange((t - 0.02f) % 0.6f, 0f, 0.021f));

        // SetBias reads the field's text as milliseconds: "250" is stored as 250 and moves the
        // beats to 0.25 s past each 0.6 s mark.
        AudioManager.instance.inputBias.text = "250";
        AudioManager.instance.SetBias(AudioManager.instance.inputBias);
        Play.UntilBeat();
        Assert.InRange((Play.Music.time - 0.25f) % 0.6f, 0f, 0.021f);

        // While paused the turn must not flip during 2 s of engine time, which is more than three
        // 0.6 s beats.
        GameManager.instance.PauseUnpause();
        bool pausedTurn = TurnManager.instance.isEnemyTurn;
        Engine.Run(2);
        Assert.Equal(pausedTurn, TurnManager.instance.isEnemyTurn);

        // Text that is not an integer makes SetBias throw FormatException, and the bias keeps its
        // last good value of 250.
        AudioManager.instance.inputBias.text = "soon";
        Assert.Throws<FormatException>(() => AudioManager.instance.SetBias(AudioManager.instance.inputBias));
        Assert.Equal(250, AudioManager.instance.bias);
    }

    /// <summary>
    /// A freshly started level puts the player at (0, 1), plays track 0 at time scale 1 and hides
    /// the pause screen; within 0.6 s the black screen has faded to alpha 0 and been hidden.
    /// </summary>
    [Fact]
    public void LevelStart()
    {
        Play.Start();
        Assert.Equal(new Vector3(0, 1), Play.Player.transform.position);
        Assert.InRange(GameObject.Find("Main Camera").transform.position.y, 1f, 1.5f);
        Assert.Equal(0, AudioManager.instance.currentTrack);
        Assert.True(Play.Music.isPlaying);
        Assert.Equal(1, Time.timeScale);
        Assert.False(UIManager.instance.pauseScreen.activeSelf);

        Engine.Run(0.6f);
        Assert.False(UIManager.instance.blackScreen.activeSelf);
        Assert.Equal(0, UIManager.instance.blackScreen.GetComponent<Image>().color.a);
    }

    /// <summary>
    /// Pause works as a toggle: the first press shows the pause screen, pauses the music and sets
    /// timeScale to 0.
    /// </summary>
    [Fact]
    public void Pause()
    {
        Play.Start();
        Play.Press("Pause");
        Assert.True(UIManager.instance.pauseScreen.activeSelf);
        Assert.False(Play.Music.isPlaying);
        Assert.Equal(0, Time.timeScale);

        // The options screen is opened directly, and the second Pause press must hide it together
        // with the pause screen while restoring the music and timeScale 1.
        UIManager.instance.optionsScreen.SetActive(true);
        Play.Press("Pause");
        Assert.False(UIManager.instance.pauseScreen.activeSelf);
        Assert.False(UIManager.instance.optionsScreen.activeSelf);
        Assert.True(Play.Music.isPlaying);
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>
    /// Each builder takes the place of a scene file: the main menu holds a DevPreload, the preload
    /// scene holds __app with DDOL and a LoadFromPreload that points back to "Main Menu", and Level
    /// Select holds a new AudioManager whose single 5 s click track is already playing.
    /// </summary>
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
        // __app comes from the preload scene and must still exist once the main menu is active
        // again.
        Assert.NotNull(GameObject.Find("__app"));
        Assert.Null(GameObject.Find("Player"));

        // LevelToLoad on a LevelSelect made here opens the test level, which brings a Player
        // object back.
        new GameObject("Select").AddComponent<LevelSelect>().LevelToLoad(Level.sceneName);
        Engine.Run(0.1f);
        Assert.NotNull(GameObject.Find("Player"));
        GameManager.instance.ReturnToLevelSelect();
        Engine.Run(0.1f);
        Assert.Equal("Level Select", SceneManager.GetActiveScene().name);
        // The test expects the music of the Level Select scene to be stopped, although its builder
        // called Play on it.
        Assert.False(AudioManager.instance.music[0].isPlaying);
        Assert.NotNull(GameObject.Find("__app"));

        // A GameManager made here loads the level directly; QuitGame is then observed only through
        // Application.quitRequested.
        new GameObject("Manager").AddComponent<GameManager>().LoadLevel(Level.sceneName);
        Engine.Run(0.1f);
        Assert.Equal(Level.sceneName, SceneManager.GetActiveScene().name);
        GameManager.instance.QuitGame();
        Assert.True(Application.quitRequested);
    }

    /// <summary>
    /// The level is changed first (one life lost, 4 ammo added, paused) so that ResetLevel has
    /// something to undo.
    /// </summary>
    [Fact]
    public void ResetLevel()
    {
        Play.Start();
        GameObject player = Play.Player;
        AudioSource music = Play.Music;
        player.GetComponent<PlayerHealth>().SubtractLife(1);
        PlayerBulletPool.instance.AddAmmo(4);
        Play.Press("Pause");

        // ResetLevel undoes all of it at once: music stops, lives are 3 again, score and the saved
        // "Ammo Amount" are 0 and timeScale is 1.
        GameManager.instance.ResetLevel();
        Assert.False(music.isPlaying);
        Assert.Equal(3, player.GetComponent<PlayerHealth>().livesNumber);
        Assert.Equal(0, ScoreManager.instance.score);
        Assert.Equal(0, PlayerPrefs.GetInt("Ammo Amount"));
        Assert.Equal(1, Time.timeScale);

        // The old player survives until the reload; after 0.1 s a new Player exists and the pause
        // screen is hidden.
        Engine.Run(0.1f);
        // == null is used rather than Assert.Null so that UnityEngine.Object's equality decides,
        // which counts a destroyed object as null.
        Assert.True(player == null);
        Assert.NotNull(Play.Player);
        Assert.False(UIManager.instance.pauseScreen.activeSelf);
    }

    /// <summary>
    /// Adding 5 and spending 2 leaves 3, which is saved under "Ammo Amount" and shown as "3" on the
    /// ammo text.
    /// </summary>
    [Fact]
    public void Ammo()
    {
        Play.Start();
        PlayerBulletPool.instance.AddAmmo(5);
        PlayerBulletPool.instance.SubtractAmmo(2);
        Assert.Equal(3, PlayerPrefs.GetInt("Ammo Amount"));
        Assert.Equal("3", UIManager.instance.ammoText.text);
        // SetAmmoAmount(7) must survive a reload of the level: the pool of the new scene reads 7
        // back and shows it.
        PlayerBulletPool.instance.SetAmmoAmount(7);

        GameManager.instance.LoadLevel(Level.sceneName);
        Engine.Run(0.1f);
        Assert.Equal(7, PlayerBulletPool.instance.totalBulletsAmount);
        Assert.Equal("7", UIManager.instance.ammoText.text);
    }

    /// <summary>
    /// The level opens on the enemy's turn with a buffer time between 0.01 s and 0.05 s, and every
    /// beat swaps the turn together with the matching turn text.
    /// </summary>
    [Fact]
    public void Turns()
    {
        Play.Start();
        Assert.True(TurnManager.instance.isEnemyTurn);
        Assert.InRange(TurnManager.instance.bufferTime, 0.01f, 0.05f);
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
        // The first beat hands the turn to the player, so no enemy bullets exist yet; the second
        // is the enemy's and fires one or two.
        Play.UntilBeat();
        Assert.Empty(bullets);
        Play.UntilBeat();
        Assert.InRange(bullets.Count(b => b.activeSelf), 1, 2);

        var spiral = GameObject.Find("Enemy").GetComponent<Spiral>();
        var doubleSpiral = GameObject.Find("Enemy").GetComponent<DoubleSpiral>();
        // Calls a move directly, checks that it activates one more bullet, or two for
        // DoubleSpiral, and returns the direction of the last active bullet.
        Vector2 Fire(Move move)
        {
            int before = bullets.Count(b => b.activeSelf);
            move.PrimaryMove();
            Assert.Equal(before + (move is DoubleSpiral ? 2 : 1), bullets.Count(b => b.activeSelf));
            return bullets.Last(b => b.activeSelf).GetComponent<Bullet>().bulDir;
        }
        Vector2 first = Fire(spiral), second = Fire(spiral);
        // Two spiral shots in a row must be 10 degrees apart: for unit directions the dot product
        // is cos 10°, so acos of it, turned into degrees, gives 10.
        Assert.Equal(10, Math.Acos(first.x * second.x + first.y * second.y) * 180 / Math.PI, 2);
        Fire(doubleSpiral);
        GameObject[] pair = bullets.Where(b => b.activeSelf).TakeLast(2).ToArray();
        // DoubleSpiral fires in opposite directions, so its two direction vectors sum to zero.
        Assert.True(pair[0].GetComponent<Bullet>().bulDir + pair[1].GetComponent<Bullet>().bulDir == Vector2.zero);

        // Once a bullet is inactive, the next move takes it again instead of growing the pool.
        int size = bullets.Count;
        pair[0].SetActive(false);
        spiral.PrimaryMove();
        Assert.Equal(size, bullets.Count);
        Assert.True(pair[0].activeSelf);
    }

    /// <summary>
    /// A player with runSpeed 40 under the 0.02 s step, with crouch and jump checked through the
    /// animator flags and the BoxCollider2D.
    /// </summary>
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
        // Crouching scales the speed to 8 × 0.36 = 2.88, sets IsCrouching and disables the
        // player's BoxCollider2D.
        Input.SetAxis("Vertical", -1);
        Engine.Run(0.5f);
        Assert.Equal(8 * 0.36f, body.velocity.x, 2);
        Assert.True(animator.GetBool("IsCrouching"));
        Assert.False(Play.Player.GetComponent<BoxCollider2D>().enabled);

        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        // Both axes are cleared first so the jump is checked on its own: it sets velocity y to 12,
        // sets IsJumping and enables the collider again.
        Play.Press("Jump");
        Assert.Equal(12, body.velocity.y, 1);
        Assert.True(animator.GetBool("IsJumping"));
        Assert.True(Play.Player.GetComponent<BoxCollider2D>().enabled);
        // With 9.81 of gravity a jump at 12 rises for about 1.22 s and is back down after about
        // 2.45 s, so 3 s is enough for the physics step to land the body on the ground at y 1.
        Engine.Run(3);
        Assert.False(animator.GetBool("IsJumping"));
        Assert.Equal(1, Play.Player.transform.position.y, 2);

        // The crouch button crouches while held, and standing up is signalled with no collider set.
        Input.SetButton("Crouch", true);
        Engine.Run(0.2f);
        Assert.False(Play.Player.GetComponent<BoxCollider2D>().enabled);
        Engine.SetField(Play.Player.GetComponent<CharacterController2D>(), "m_CrouchDisableCollider", null);
        Input.SetButton("Crouch", false);
        Engine.Run(0.1f);
        Assert.False(animator.GetBool("IsCrouching"));
    }

    /// <summary>
    /// A Shoot press 0.4 s after a beat, so off the beat, gives no bullet at once, and by the next
    /// beat there is a ring of 8.
    /// </summary>
    [Fact]
    public void OnBeatPlayerActions()
    {
        Play.Start();
        Play.UntilBeat();
        Engine.Run(0.4f);
        Play.Press("Shoot");
        Assert.Empty(Play.PlayerBullets());
        Play.UntilBeat();
        Assert.Equal(8, Play.PlayerBullets().Count);
        // Just after a beat, a shot fires at once.
        Play.Press("Shoot");
        // Pressed just after that beat, the second ring fires at once, making 8 + 8 = 16.
        Assert.Equal(16, Play.PlayerBullets().Count);

        // An on-beat slide to the right shows the slide hitbox armed with canEmit, and the hitbox
        // is hidden again 0.4 s later.
        Input.SetAxis("Horizontal", 1);
        Play.Press("Special");
        GameObject slideHitbox = PlayerHitboxManager.instance.slideHitbox;
        Assert.True(slideHitbox.activeSelf);
        Assert.True(slideHitbox.GetComponent<EmitOnContact>().canEmit);
        Engine.Run(0.4f);
        Assert.False(slideHitbox.activeSelf);
    }

    /// <summary>
    /// PatternShoot fires 8 bullets in 8 different directions; after 1 s the unit offset of each
    /// bullet from the start has a dot product of 1 with its own bulDir, so it moved straight along
    /// it.
    /// </summary>
    [Fact]
    public void PlayerShooting()
    {
        Play.Start();
        Vector2 start = Play.Player.transform.position;
        ShootController2D.instance.PatternShoot();
        List<Bullet> ring = Play.PlayerBullets();
        Assert.Equal(8, ring.Count);
        Assert.Equal(8, ring.Select(b => b.bulDir.ToString()).Distinct().Count());
        Engine.Run(1);
        Assert.All(ring, b => Assert.Equal(1, Vector3.Dot(((Vector2)b.transform.position - start).normalized, b.bulDir), 3));

        // An on-beat slide arms the slide hitbox, whose next contact shoots once.
        Level.Box("Wall", "Wall", (Vector2)Play.Player.transform.position + new Vector2(1.4f, -0.5f), new Vector2(0.5f, 1), false);
        // The wall sits 1.4 right and 0.5 below the player, where the slide hitbox meets it in the
        // first step after the press; that contact adds a second ring of 8, for 16, and clears
        // canEmit.
        Play.UntilBeat();
        Input.SetAxis("Horizontal", 1);
        Play.Press("Special");
        Engine.Step();
        Assert.Equal(16, Play.PlayerBullets().Count);
        Assert.False(PlayerHitboxManager.instance.slideHitbox.GetComponent<EmitOnContact>().canEmit);
    }

    /// <summary>
    /// Adds a mob spawner, a pool of Mob prefabs and an egg that turns into a boss bullet, then
    /// checks all three against four beats.
    /// </summary>
    [Fact]
    public void BeatProps()
    {
        Play.Start(extra: () =>
        {
            var prefabs = new GameObject("Mob Prefabs");
            // Parenting the Mob template to an inactive object keeps the template itself out of
            // play while copies are made from it.
            prefabs.SetActive(false);
            GameObject mob = Level.Object("Mob", "Enemy", Vector2.zero, prefabs.transform);
            mob.AddComponent<Mob>();
            // pooledMob is set by name through Engine.SetField, with the template as the pool's
            // only entry.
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
        // Trace: after beats 1 to 4 the total of rotateStep is 15, 30, 45 and 60; only beats 2 and
        // 4 belong to the enemy, so the angles read 0, 30, 30 and 60.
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
        // One mob per beat: four beats leave four active mobs at the spawner's (5, 3).
        Assert.Equal(4, Engine.FindActive<Mob>().Count(m => m.transform.position == new Vector3(5, 3)));
        // The egg's swap leaves an active boss bullet at the egg's place, still moving along the
        // egg's direction (1, 0).
        Assert.Contains(ObjectPool.instance.bossBullets, b => b.activeSelf && b.GetComponent<Bullet>().bulDir == new Vector2(1, 0)
            && (b.transform.position - egg.transform.position).magnitude < 0.1f);
    }

    /// <summary>
    /// A bullet moves by the music's loudness: its x changes by clipLoudness × fixedDeltaTime in
    /// each step.
    /// </summary>
    [Fact]
    public void Bullets()
    {
        Play.Start();
        Engine.Run(1);
        GameObject bullet = Play.Fire(ObjectPool.instance.GetObject("Bullet"), new Vector2(-5, 6));
        bullet.GetComponent<Bullet>().SetMoveDirection(new Vector2(1, 0));
        float travelled = 0;
        // The loudness is read before each step, so the sum predicts the x reached after 50 steps,
        // starting from -5.
        for (int i = 0; i < 50; i++)
        {
            travelled += AudioLoudnessTester.instance.clipLoudness * Time.fixedDeltaTime;
            Engine.Step();
        }
        Assert.True(travelled > 0);
        Assert.Equal(-5 + travelled, bullet.transform.position.x, 3);
        // Stopping track 0 drops the loudness to 0, and from then on the bullet does not move.
        AudioManager.instance.StopMusic(0);
        Engine.Step();
        Vector3 stopped = bullet.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(0, AudioLoudnessTester.instance.clipLoudness);
        Assert.True(bullet.transform.position == stopped);

        // A solid wall box placed on the bullet sets IsDead in the next step, and the bullet is
        // deactivated within 0.3 s.
        Level.Box("Wall", "Wall", bullet.transform.position, new Vector2(1, 1), false);
        Engine.Step();
        Assert.True(bullet.GetComponent<Animator>().GetBool("IsDead"));
        Engine.Run(0.3f);
        Assert.False(bullet.activeSelf);

        // With liveTime 0.5 the test expects the bullet to be still active after 0.7 s and gone by
        // 0.8 s.
        GameObject timedOut = ObjectPool.instance.GetObject("Bullet");
        timedOut.GetComponent<Bullet>().liveTime = 0.5f;
        Play.Fire(timedOut, new Vector2(-5, 8));
        Engine.Run(0.7f);
        Assert.True(timedOut.activeSelf);
        Engine.Run(0.1f);
        Assert.False(timedOut.activeSelf);
    }

    /// <summary>
    /// A boss with movement limits, three lives, a health bar, beat-timed fire and camera shake,
    /// registered with a BossManager.
    /// </summary>
    [Fact]
    public void BossFight()
    {
        Play.Start(extra: () =>
        {
            BossManager manager = new GameObject("Boss Manager").AddComponent<BossManager>();
            manager.bossHealthBarImage = new GameObject("Boss Bar").AddComponent<Image>();
            manager.bossHealthBarText = new GameObject("Boss Text").AddComponent<TMP_Text>();
            Level.Object("Boss Cam", "Default", new Vector2(20, 6)).AddComponent<BossBattleCameraPosition>();
            GameObject boss = Level.Box("Boss", "Enemy", new Vector2(20, 3), new Vector2(2, 2), true).gameObject;
            boss.AddComponent<SpriteRenderer>();
            // Kinematic, so the physics step moves it by its velocity without gravity and without
            // landing it on anything.
            boss.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            boss.AddComponent<Mob>();
            boss.AddComponent<Boss>();
            BossMovement movement = boss.AddComponent<BossMovement>();
            // Limits 18 and 22: over 300 steps (6 s) the boss must reach both ends, overshooting
            // by at most 0.1.
            movement.moveLimitLeft = 18;
            movement.moveLimitRight = 22;
            BossHealth health = boss.AddComponent<BossHealth>();
            health.harmfulLayers = new[] { "Player Bullet" };
            health.lives = Enumerable.Range(0, 3).Select(i => Level.Object("Life " + i, "UI", Vector2.zero, boss.transform).AddComponent<Mob>()).ToArray();
            boss.AddComponent<BossHealthBar>().bossHealth = health;
            boss.AddComponent<AudioSyncFireBullets>();
            boss.AddComponent<AudioSyncCamShake>();
        });
        GameObject boss = GameObject.Find("Boss");
        var health = boss.GetComponent<BossHealth>();
        Assert.Contains(boss, BossManager.instance.bosses);
        Assert.Same(GameObject.Find("Boss Cam"), BossManager.instance.bossBattleCamPos);

        var xs = new List<float>();
        for (int i = 0; i < 300; i++)
        {
            Engine.Step();
            xs.Add(boss.transform.position.x);
        }
        Assert.InRange(xs.Min(), 17.9f, 18f);
        Assert.InRange(xs.Max(), 22f, 22.1f);

        // On the boss's beat one bullet starts at the boss's position, aimed straight at the
        // player.
        Play.UntilBeat();
        Vector3 toPlayer = (Play.Player.transform.position - boss.transform.position).normalized;
        GameObject fired = ObjectPool.instance.bossBullets.Single(b => b.activeSelf && b.transform.position == boss.transform.position);
        Assert.True((Vector3)fired.GetComponent<Bullet>().bulDir == toPlayer);
        // The camera's z leaves 0 on the beat.
        Assert.NotEqual(0, GameObject.Find("Main Camera").transform.position.z);

        // Puts one player bullet on the boss and steps once so that the trigger contact is
        // handled.
        void Shoot()
        {
            Play.Fire(PlayerBulletPool.instance.GetBullet(), boss.transform.position);
            Engine.Step();
        }
        Shoot();
        Shoot();
        // Two quick shots cost only one life, so the second must fall in the invincible time; 2 of
        // 3 lives gives a bar scale of 2/3 and the text "67%".
        Assert.Equal(2, health.livesNumber);
        Assert.Equal("Hurt", health.lives[2].mood);
        Assert.Equal(2 / 3f, BossManager.instance.bossHealthBarImage.rectTransform.localScale.x, 3);
        Assert.Equal("67%", BossManager.instance.bossHealthBarText.text);
        // Waiting 1.1 s between shots lets each following shot cost a life.
        Engine.Run(1.1f);
        Shoot();
        Engine.Run(1.1f);
        Vector3 last = boss.transform.position;
        // The last life goes with invincibleTime at 0.5: lives 0, text "0%", mood "Happy", and a
        // Level Exit clone appears exactly where the boss last stood.
        health.invincibleTime = 0.5f;
        Shoot();
        Assert.Equal(0, health.livesNumber);
        Assert.Equal("0%", BossManager.instance.bossHealthBarText.text);
        Assert.Equal("Happy", boss.GetComponent<Mob>().mood);
        Assert.True(GameObject.Find("Level Exit(Clone)").transform.position == last);
        Engine.Run(0.6f);
        // A shot after the boss's death must not bring a second level exit.
        Shoot();
        Assert.Single(Engine.FindActive<LevelExit>());
    }

    /// <summary>
    /// Damage from enemy bullets and from an InstantDeath pit, followed by the respawn.
    /// </summary>
    [Fact]
    public void PlayerDamage()
    {
        Play.Start(extra: () => Level.Box("Pit", "Default", new Vector2(30, -5), new Vector2(10, 2), true).gameObject.AddComponent<InstantDeath>());
        GameObject player = Play.Player;
        var health = player.GetComponent<PlayerHealth>();
        void Hit()
        {
            Play.Fire(ObjectPool.instance.GetObject("Bullet"), player.transform.position);
            Engine.Step();
        }
        // Two hits in the same instant cost one life and raise the score by one; after 1.1 s
        // another hit costs another life, so 3 − 2 = 1 life and a score of 2.
        Hit();
        Hit();
        Assert.Equal(2, health.livesNumber);
        Assert.Equal(1, ScoreManager.instance.score);
        Assert.True(CameraController2D.instance.cameraShaking);
        Engine.Run(1.1f);
        Hit();
        Assert.Equal(1, health.livesNumber);
        Assert.Equal(2, ScoreManager.instance.score);

        // Moving the player into the pit drops the lives to 0, and 0.6 s later the old player is
        // gone, replaced by one with 3 lives at timeScale 1.
        player.transform.position = new Vector2(30, -5);
        Engine.Run(0.5f);
        Assert.Equal(0, health.livesNumber);
        Engine.Run(0.6f);
        Assert.True(player == null);
        Assert.Equal(3, Play.Player.GetComponent<PlayerHealth>().livesNumber);
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>
    /// The camera follows leftBound, then a lane's height, then the boss camera point, then the
    /// lane again.
    /// </summary>
    [Fact]
    public void Camera()
    {
        Play.Start(extra: () =>
        {
            Level.Box("Lane", "Default", new Vector2(10, 1), new Vector2(1, 4), true).gameObject.AddComponent<CameraLane>().lane = 2;
            Level.Box("Boss Zone", "Boss Zone Enter", new Vector2(20, 1), new Vector2(1, 4), true);
            Level.Box("Boss Zone End", "Boss Zone Exit", new Vector2(26, 1), new Vector2(1, 4), true);
            Level.Object("Boss Cam", "Default", new Vector2(22, 6)).AddComponent<BossBattleCameraPosition>();
            new GameObject("Boss Manager").AddComponent<BossManager>();
        });
        Transform camera = GameObject.Find("Main Camera").transform;
        Transform player = Play.Player.transform;
        // With leftBound (5, 4) and the player at height 1, the camera settles at y 4 within 4 s.
        CameraController2D.instance.leftBound = new Vector2(5, 4);
        Engine.Run(4);
        Assert.Equal(4, camera.position.y, 1);

        player.position = new Vector2(10, 1);
        Engine.Run(4);
        // Entering the lane-2 trigger sets camHeight to -12 and also replaces leftBound's y with
        // it, and the camera follows to (10, -12).
        Assert.Equal(-12, CameraController2D.instance.camHeight);
        Assert.True(CameraController2D.instance.leftBound == new Vector2(5, -12));
        Assert.Equal(10, camera.position.x, 1);
        Assert.Equal(-12, camera.position.y, 1);

        // Inside the boss zone the camera moves to the Boss Cam point (22, 6).
        player.position = new Vector2(20, 1);
        Engine.Run(4);
        Assert.Equal(22, camera.position.x, 1);
        Assert.Equal(6, camera.position.y, 1);
        // Leaving the zone, the smooth transition lands the camera on the player's lane in 3 s.
        player.position = new Vector2(26, 1);
        Engine.Run(3.1f);
        Assert.True(camera.position == new Vector3(26, -12));
    }

    /// <summary>
    /// A 6 s track at 120 BPM, two doors sharing one open trigger at x -3 and one close trigger at
    /// x 3, one door opened by a guardian's death and one by the end of the song.
    /// </summary>
    [Fact]
    public void Doors()
    {
        Play.Start(Level.ClickTrack(120, 6), () =>
        {
            Trigger2D close = Level.Box("Close Trigger", "Default", new Vector2(3, 1), new Vector2(1, 2), true).gameObject.AddComponent<Trigger2D>();
            Trigger2D open = Level.Box("Open Trigger", "Default", new Vector2(-3, 1), new Vector2(1, 2), true).gameObject.AddComponent<Trigger2D>();
            Door MakeDoor(string name, float x)
            {
                // A door 3 high at y 1.5 is closed; open, it stands 3 higher at y 4.5, and it
                // takes timeToOpen 1 s to move.
                Door door = Level.Box(name, "Wall", new Vector2(x, 1.5f), new Vector2(1, 3), false).gameObject.AddComponent<Door>();
                door.timeToOpen = 1;
                door.closeTrigger = close;
                door.openTrigger = open;
                return door;
            }
            GameObject guardian = Level.Box("Guardian", "Enemy", new Vector2(12, 5), new Vector2(1, 1), true).gameObject;
            guardian.AddComponent<Health>();
            guardian.AddComponent<OpenDoorOnDeath>().doorsToOpen = new[] { MakeDoor("Guarded Door", 5) };
            new GameObject("Song End").AddComponent<OpenDoorOnSongEnd>().doorsToOpen = new[] { MakeDoor("Song Door", 6) };
        });
        Transform guarded = GameObject.Find("Guarded Door").transform;
        Transform song = GameObject.Find("Song Door").transform;
        // Both doors start open.
        Assert.Equal(4.5f, guarded.position.y, 3);

        // A bullet passing the open trigger of an open door leaves its close trigger working.
        GameObject bullet = Play.Fire(ObjectPool.instance.GetObject("Bullet"), new Vector2(-3, 1));
        Engine.Run(0.2f);
        bullet.SetActive(false);
        Assert.Equal(4.5f, guarded.position.y, 3);
        // The player goes to x 3, then -3, then 3: each close trigger shuts both doors to 1.5 and
        // the open trigger raises them to 4.5, each within 1.1 s.
        foreach (float x in new[] { 3f, -3f, 3f })
        {
            Play.Player.transform.position = new Vector2(x, 1);
            Engine.Run(1.1f);
            Assert.Equal(x > 0 ? 1.5f : 4.5f, guarded.position.y, 3);
            Assert.Equal(guarded.position.y, song.position.y, 3);
        }

        // The guardian's death opens only the guarded door; the song door stays shut until the
        // track ends.
        GameObject.Find("Guardian").GetComponent<Health>().SubtractLife(3);
        Engine.Run(1.1f);
        Assert.Equal(4.5f, guarded.position.y, 3);
        Assert.Equal(1.5f, song.position.y, 3);
        // About 4.6 s of the level have passed; 3.8 s more run past the 6 s end of the track, and
        // the song door opens.
        Engine.Run(3.8f);
        Assert.Equal(4.5f, song.position.y, 3);
    }

    /// <summary>
    /// A 2 s track at 120 BPM ends between 1.9 s and 2.1 s, and with a score of 0 the player is
    /// congratulated.
    /// </summary>
    [Fact]
    public void SongEnd()
    {
        Play.Start(Level.ClickTrack(120, 2));
        Engine.Run(1.9f);
        Assert.False(AudioManager.instance.currentMusicEnded);
        Engine.Run(0.2f);
        Assert.True(AudioManager.instance.currentMusicEnded);
        TMP_Text text = Play.Player.GetComponent<CongraluateOnSongEnd>().congratsText;
        Assert.StartsWith("You...didn't get hit once", text.text);

        // The congratulation comes once, whatever the next play scores.
        ScoreManager.instance.score = 5;
        // Trace: the first replay runs 1 s and is restarted; 1.1 s after the restart the song has
        // not ended, and after another 1.1 s (2.2 s) it has.
        AudioManager.instance.PlayMusic(0);
        Engine.Run(1);
        AudioManager.instance.PlayMusic(0);
        Engine.Run(1.1f);
        Assert.False(AudioManager.instance.currentMusicEnded);
        Engine.Run(1.1f);
        Assert.True(AudioManager.instance.currentMusicEnded);
        Assert.StartsWith("You...didn't get hit once", text.text);
    }

    /// <summary>
    /// A checkpoint box centred at (6.5, 1.25); the player is moved inside it.
    /// </summary>
    [Fact]
    public void Checkpoint()
    {
        // One step is enough for the contact to save CheckpointX as 6.5.
        Play.Start(extra: () => Level.Box("Checkpoint", "Default", new Vector2(6.5f, 1.25f), new Vector2(1, 2), true).gameObject.AddComponent<Checkpoint>());
        Play.Player.transform.position = new Vector2(6.5f, 1);
        Engine.Step();
        Assert.Equal(6.5f, PlayerPrefs.GetFloat("CheckpointX"));

        // After a reload and two steps the new player stands at the checkpoint's x and close to
        // its y of 1.25.
        GameManager.instance.LoadLevel(Level.sceneName);
        Engine.Step();
        Engine.Step();
        Assert.Equal(6.5f, Play.Player.transform.position.x);
        Assert.Equal(1.25f, Play.Player.transform.position.y, 1);
    }

    /// <summary>
    /// Entering the exit with Up and then waiting for the fade and the scene change.
    /// </summary>
    [Fact]
    public void LevelExit()
    {
        Play.Start(extra: () => Level.Box("Exit", "Default", new Vector2(4, 1), new Vector2(2, 2), true).gameObject.AddComponent<LevelExit>());
        AudioSource music = Play.Music;
        PlayerBulletPool.instance.totalBulletsAmount = 6;
        // Up while inside the exit turns off the CharacterController2D within 0.1 s.
        Play.Player.transform.position = new Vector2(4, 1);
        Input.SetAxis("Vertical", 1);
        Engine.Run(0.1f);
        Input.SetAxis("Vertical", 0);
        Assert.False(CharacterController2D.instance.enabled);

        // After 1.5 s the black screen is shown and more than half opaque; after 3 s Level Select
        // is active, the level is marked unlocked with 1, the 6 bullets are saved as "Ammo Amount"
        // and the music has stopped.
        Engine.Run(1.5f);
        Assert.True(UIManager.instance.blackScreen.activeSelf);
        Assert.True(UIManager.instance.blackScreen.GetComponent<Image>().color.a > 0.5f);
        Engine.Run(1.5f);
        Assert.Equal("Level Select", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt(Level.sceneName + " unlocked"));
        Assert.Equal(6, PlayerPrefs.GetInt("Ammo Amount"));
        Assert.False(music.isPlaying);
    }

    /// <summary>
    /// Checks the horizontal room generator through a scene of its own, then the BSP splitter
    /// directly.
    /// </summary>
    [Fact]
    public void LevelGeneration()
    {
        // No Play.Start here: the engine is reset, the layers are named, and the generated scene
        // is the only one.
        Engine.Reset();
        Level.NameLayers();
        SceneManager.AddBuilder("Generated", () =>
        {
            Transform pack = new GameObject("Level Pack").transform;
            foreach (string part in new[] { "Spawn Position", "Win Trigger", "Player" })
                Level.Object(part, "Default", Vector2.zero, pack);
            Transform prefabs = new GameObject("Rooms").transform;
            prefabs.gameObject.SetActive(false);
            GameObject Room(string name)
            {
                // Every room is an 8 × 8 solid box on the "Room" layer, kept under the inactive
                // "Rooms" object so that only its clones are in play.
                GameObject room = Level.Box(name, "Room", Vector2.zero, new Vector2(8, 8), false, prefabs).gameObject;
                room.AddComponent<Room>();
                return room;
            }
            HorizontalLevelGeneration generator = new GameObject("Generator").AddComponent<HorizontalLevelGeneration>();
            generator.startPositions = new[] { Level.Object("Start A", "Default", new Vector2(0, 0)).transform, Level.Object("Start B", "Default", new Vector2(0, 20)).transform };
            generator.startRoom = Room("Start Room");
            generator.rooms = new[] { Room("Room A"), Room("Room B") };
            generator.endRoom = Room("End Room");
            generator.room = LayerMask.GetMask("Room");
            // Steps of 10 up to maxX 30 give rooms at x 0, 10, 20 and 30: the start room, two of
            // the listed rooms and the end room, all at the height of the start position picked (0
            // or 20), with the player moved to that height.
            generator.moveAmount = 10;
            generator.maxX = 30;
        });
        SceneManager.LoadScene("Generated");
        Engine.Run(3);

        var generated = Engine.FindActive<Room>().OrderBy(r => r.transform.position.x).ToList();
        float y = generated[0].transform.position.y;
        Assert.Contains(y, new[] { 0f, 20f });
        Assert.Equal(new[] { 0f, 10f, 20f, 30f }, generated.Select(r => r.transform.position.x));
        Assert.All(generated, r => Assert.Equal(y, r.transform.position.y));
        Assert.Equal("Start Room(Clone)", generated[0].name);
        Assert.All(generated.Skip(1).Take(2), r => Assert.Contains(r.name, new[] { "Room A(Clone)", "Room B(Clone)" }));
        Assert.Equal("End Room(Clone)", generated[3].name);
        Assert.Equal(y, GameObject.Find("Player").transform.position.y);

        // Three levels of splitting a 100 × 60 rectangle give 2³ = 8 leaves.
        BspTree tree = BspTree.Split(3, new RectInt(0, 0, 100, 60));
        BspTree.GenerateRoomsInsideContainersNode(tree);
        IEnumerable<BspTree> Leaves(BspTree node) => node.IsLeaf() ? new[] { node } : Leaves(node.left).Concat(Leaves(node.right));
        var leaves = Leaves(tree).ToList();
        Assert.Equal(8, leaves.Count);
        // The leaf containers tile the whole area, 100 × 60 = 6000, and each room lies inside its
        // container, strictly past the container's lower-left corner.
        Assert.Equal(6000, leaves.Sum(l => l.container.width * l.container.height));
        Assert.All(leaves, l => Assert.True(l.room.x > l.container.x && l.room.y > l.container.y
            && l.room.x + l.room.width <= l.container.x + l.container.width && l.room.y + l.room.height <= l.container.y + l.container.height));
    }

    /// <summary>
    /// Switching tracks, playing a sound effect and pushing the three sliders into their mixer
    /// parameters.
    /// </summary>
    [Fact]
    public void AudioControls()
    {
        Play.Start();
        AudioManager audio = AudioManager.instance;
        audio.music[1].clip = Level.ClickTrack(90, 5);
        audio.PlayMusic(1);
        Assert.True(audio.music[1].isPlaying);
        Assert.False(audio.music[0].isPlaying);
        audio.PlaySFX(0);
        Assert.True(audio.sfx[0].isPlaying);

        // Each slider's value is written unchanged as the mixer's decibel value: -10 master, -20
        // music, -30 sfx.
        UIManager.instance.masterVolSlider.value = -10;
        UIManager.instance.musicVolSlider.value = -20;
        UIManager.instance.sfxVolSlider.value = -30;
        audio.SetMasterVolume();
        audio.SetMusicVolume();
        audio.SetSFXVolume();
        Assert.True(audio.masterMixer.audioMixer.GetFloat("MasterVol", out float master) && master == -10);
        Assert.True(audio.musicMixer.audioMixer.GetFloat("MusicVol", out float music) && music == -20);
        Assert.True(audio.sfxMixer.audioMixer.GetFloat("SFXVol", out float sfx) && sfx == -30);
    }

    /// <summary>
    /// Writes a 10 s click track at 140 BPM as 16-bit mono WAV in the temp folder and loads it
    /// through AudioFileManager, which reads the path from the console.
    /// </summary>
    [Fact]
    public void CustomSong()
    {
        Play.Start();
        var button = new GameObject("Load Song").AddComponent<AudioFileManager>();
        Engine.Step();
        string path = Path.Combine(Path.GetTempPath(), "custom-song-140.wav");
        AudioClip click = Level.ClickTrack(140, 10);
        var samples = new float[click.samples];
        click.GetData(samples, 0);
        using (var writer = new WaveFileWriter(path, new WaveFormat(click.frequency, 16, 1)))
            writer.WriteSamples(samples, 0, samples.Length);

        // Console.In is replaced for the button presses and restored in finally, so that a failing
        // assert leaves the console as it was.
        TextReader console = Console.In;
        try
        {
            // An empty line loads nothing: track 0 stays current and music slot 2 stays empty.
            Console.SetIn(new StringReader("\n"));
            button.GetComponent<Button>().onClick.Invoke();
            Engine.Run(0.1f);
            Assert.Equal(0, AudioManager.instance.currentTrack);
            Assert.Null(AudioManager.instance.music[2].clip);

            Console.SetIn(new StringReader(path + "\n"));
            button.GetComponent<Button>().onClick.Invoke();
            Engine.Run(0.1f);
        }
        finally
        {
            Console.SetIn(console);
        }
        // The real path fills slot 2 with a clip of 10 s, makes it the current track, points the
        // loudness tester at it and sets the beat to 60 / 140 ≈ 0.429 s.
        Assert.Equal(10, AudioManager.instance.music[2].clip.length, 2);
        Assert.Equal(2, AudioManager.instance.currentTrack);
        Assert.Same(AudioManager.instance.music[2], AudioLoudnessTester.instance.audioSource);
        Assert.Equal(60 / 140f, BPMManager.instance.beatSeconds, 3);
    }

    /// <summary>
    /// A 20 s track at 90 BPM, a beat of 0.667 s, driving one beat platform through
    /// PlatformManager.
    /// </summary>
    [Fact]
    public void BeatPlatforms()
    {
        Play.Start(Level.ClickTrack(90, 20), () =>
        {
            PlatformManager manager = new GameObject("Platforms").AddComponent<PlatformManager>();
            manager.platforms = new[] { Level.Box("Beat Platform", "Ground", new Vector2(3, 3), new Vector2(2, 0.5f), false).gameObject };
            GameObject.Find("BPM Manager").GetComponent<BPMManager>().platformManager = manager;
        });
        GameObject platform = GameObject.Find("Beat Platform");
        Play.UntilBeat();
        // AudioOn is called twice; the loop below expects a single toggle per beat all the same.
        BPMManager.instance.AudioOn();
        BPMManager.instance.AudioOn();
        // The platform is shown on even beats and hidden on odd ones; 24 beats take 16 s, inside
        // the 20 s track.
        for (int beat = 1; beat <= 24; beat++)
        {
            Play.UntilBeat();
            Assert.Equal(beat % 2 == 0, platform.activeSelf);
        }
        // No beats while the music is paused.
        AudioManager.instance.PauseMusic(0);
        // 1.5 s of pause would hold two beats, yet the platform keeps its state.
        Engine.Run(1.5f);
        Assert.True(platform.activeSelf);
        AudioManager.instance.UnPauseMusic(0);
        Play.UntilBeat();
        Assert.False(platform.activeSelf);
        // AudioOff shows the platform and stops the toggling, so the next beat leaves it shown.
        BPMManager.instance.AudioOff();
        Assert.True(platform.activeSelf);
        Play.UntilBeat();
        Assert.True(platform.activeSelf);
    }

    /// <summary>
    /// Tiles on the "Destroyable" layer broken by the player's top hitbox, by a bomb's blast and by
    /// an on-beat slide.
    /// </summary>
    [Fact]
    public void TileBreaking()
    {
        Play.Start(extra: () =>
        {
            for (int i = 0; i < 3; i++)
            {
                // Three small tiles at x -0.3, 0 and 0.3 just above the player at (0, 1), and
                // three bomb tiles at x 9.5, 10 and 10.5 around the bomb.
                Level.Box("Tile " + i, "Destroyable", new Vector2(-0.3f + 0.3f * i, 2.1f), new Vector2(0.25f, 0.25f), false);
                Level.Box("Bomb Tile " + i, "Destroyable", new Vector2(9.5f + 0.5f * i, 1), new Vector2(0.4f, 0.4f), false);
            }
            // The rock is on "Ground", which is not in destroyableTiles, so the blast must leave
            // it.
            Level.Box("Rock", "Ground", new Vector2(10, 1.6f), new Vector2(0.4f, 0.4f), false);
            Level.Box("Floor Tile", "Destroyable", new Vector2(1.2f, 0.3f), new Vector2(0.25f, 0.25f), false);
            GameObject bomb = Level.Object("Bomb", "Default", new Vector2(10, 1));
            GameObject blast = Level.Box("Blast", "Hitbox", new Vector2(10, 1), new Vector2(3, 3), true, bomb.transform).gameObject;
            blast.AddComponent<DestroyTile>().destroyableTiles = new[] { "Destroyable" };
            blast.GetComponent<DestroyTile>().tileDestroyAmount = 2;
            blast.SetActive(false);
            bomb.AddComponent<Bomb>().hitboxes = new[] { blast };
        });
        // Counts how many of the three tiles with this name prefix can still be found.
        int Left(string name) => Enumerable.Range(0, 3).Count(i => GameObject.Find(name + i) != null);
        PlayerHitboxManager hitboxes = PlayerHitboxManager.instance;
        // With a destroy amount of 1 the top hitbox, shown for 0.1 s, breaks one of the three
        // tiles above and leaves 2.
        hitboxes.ChangeTileDestroyAmount(hitboxes.topHitbox, 1);
        hitboxes.StartCoroutine(hitboxes.ActivateHitbox(0.1f, hitboxes.topHitbox));
        Engine.Run(0.2f);
        Assert.Equal(2, Left("Tile "));
        Assert.False(hitboxes.topHitbox.activeSelf);

        var bomb = GameObject.Find("Bomb").GetComponent<Bomb>();
        // The blast breaks tileDestroyAmount 2 of the three bomb tiles, leaving 1, and afterwards
        // both the blast and the bomb are inactive.
        bomb.StartCoroutine(bomb.Explode(0.1f));
        GameObject blast = GameObject.Find("Blast");
        Engine.Run(0.2f);
        Assert.False(blast.activeSelf);
        Assert.False(bomb.gameObject.activeSelf);
        Assert.Equal(1, Left("Bomb Tile "));
        Assert.NotNull(GameObject.Find("Rock"));

        // The first on-beat slide breaks the tile it meets in the physics step after the press.
        Play.UntilBeat();
        Input.SetAxis("Horizontal", 1);
        Play.Press("Special");
        Engine.Step();
        Assert.Null(GameObject.Find("Floor Tile"));
    }

    /// <summary>
    /// A "Mood" trigger under the player sets changedMood when a bullet touches it, and
    /// deactivating the trigger clears it again.
    /// </summary>
    [Fact]
    public void MobMood()
    {
        // The trigger is a child of the player at (3, 1), and harmfulLayers names "Bullet", the
        // layer of the bullet fired there.
        Play.Start(extra: () => Level.Box("Mood", "Player", new Vector2(3, 1), new Vector2(0.5f, 0.5f), true, GameObject.Find("Player").transform)
            .gameObject.AddComponent<ChangeMobMood>().harmfulLayers = new[] { "Bullet" });
        var sync = Play.Player.GetComponent<AudioSyncPlayer>();
        Play.Fire(ObjectPool.instance.GetObject("Bullet"), new Vector2(3, 1));
        Engine.Step();
        Assert.True(sync.changedMood);
        GameObject.Find("Mood").SetActive(false);
        Assert.False(sync.changedMood);
    }

    /// <summary>
    /// Axes drive the cursor: CursorController warps the mouse to a point on the screen.
    /// </summary>
    [Fact]
    public void Cursor()
    {
        Engine.Reset();
        new GameObject("Cursor").AddComponent<CursorController>();
        Input.SetAxis("Horizontal", 0.5f);
        Input.SetAxis("Vertical", -1);
        Engine.Step();
        // The expected point is (a + 1) / 2 of the screen size on each axis: 0.5 gives 0.75 of the
        // width and -1 gives 0.
        Assert.True(UnityEngine.InputSystem.Mouse.current.warpedPosition == new Vector2(0.75f * Screen.width, 0));
    }
}
