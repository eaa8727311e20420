/*
 * Each test starts the level afresh with Play.Start, then places the player, sets input axes,
 * presses buttons and steps the engine, asserting on velocities, hitboxes, positions, text and
 * pooled objects. Because Play.Start resets the engine and rebuilds the scene, static instances
 * such as TurnManager.instance and PlayerHitboxManager.instance belong to the new level in every
 * test. Beat timing is anchored with Play.UntilBeat, which returns in the frame the turn flips, so
 * a following Engine.Run offset places an input at a known point between beats. The optional extra
 * callback adds boxes and components before the first frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void JumpBufferAgainstCoyoteTime()
    {
        Play.Start();
        Transform player = Play.Player.transform;
        var body = Play.Player.GetComponent<Rigidbody2D>();
        // Steps about seconds / fixedDeltaTime frames and returns the highest vertical velocity
        // seen. For example, with a fixedDeltaTime of 0.02, half a second is 25 frames.
        float HighestRise(float seconds)
        {
            float top = float.MinValue;
            for (int i = 0; i < seconds / Time.fixedDeltaTime; i++)
            {
                Engine.Step();
                top = Math.Max(top, body.velocity.y);
            }
            return top;
        }
        // Just off a ledge the jump is still taken, but only once in the air.
        player.position = new Vector2(0, 4);
        // One step at height 4 leaves the player airborne, so the jump that follows is the one
        // taken just off a ledge.
        Engine.Step();
        Play.Press("Jump");
        Assert.Equal(12, body.velocity.y, 1);
        // A second press in the same air time must not restore 12, so gravity has already brought
        // the rise below 11.9.
        Play.Press("Jump");
        Assert.True(body.velocity.y < 11.9f);
        // Lets the player land, so the next case starts grounded.
        Engine.Run(3);

        // Falling past the coyote time, a jump pressed shortly before landing waits for it...
        player.position = new Vector2(0, 4);
        // After 0.6 s of falling, a negative velocity right after the press shows the jump was
        // held back rather than taken.
        Engine.Run(0.6f);
        Play.Press("Jump");
        Assert.True(body.velocity.y < 0);
        // The player lands within half a second, and the buffered jump then fires, rising faster
        // than 11.
        Assert.True(HighestRise(0.5f) > 11);
        Engine.Run(3);
        // ...and one pressed too long before has expired by then.
        player.position = new Vector2(0, 8);
        Engine.Run(0.6f);
        Play.Press("Jump");
        Assert.True(HighestRise(1.2f) <= 0);
    }

    [Fact]
    public void WallSlideStickyWallAndWallJump()
    {
        // A wall 0.6 wide centred at x 0.85 stands just right of the player at x 0.
        Play.Start(extra: () => Level.Box("Wall", "Wall", new Vector2(0.85f, 5), new Vector2(0.6f, 6), false));
        var body = Play.Player.GetComponent<Rigidbody2D>();
        Play.Player.transform.position = new Vector2(0, 6);
        Engine.Run(0.3f);
        // The wall slide speed of 2, plus this step's gravity.
        Assert.InRange(body.velocity.y, -2.3f, -2f);
        // Holding away from the wall for 0.06 s does not move the player off it yet.
        Input.SetAxis("Horizontal", -1);
        Engine.Run(0.06f);
        Assert.Equal(0, body.velocity.x);
        Play.Press("Jump");
        // The wall jump pushes away from the wall, to the left, at 20 while rising at 12.
        Assert.True(body.velocity == new Vector2(-20, 12));
    }

    [Fact]
    public void AirActionsOncePerAirTime()
    {
        Play.Start();
        var body = Play.Player.GetComponent<Rigidbody2D>();
        PlayerHitboxManager hitboxes = PlayerHitboxManager.instance;
        void Special(float horizontal, float vertical)
        {
            Input.SetAxis("Horizontal", horizontal);
            Input.SetAxis("Vertical", vertical);
            Play.Press("Special");
        }
        // Away from the beat windows, so that only the controller and Dig act.
        Play.UntilBeat();
        Engine.Run(0.22f);
        // On the ground a neutral special gives the slide.
        Special(0, 0);
        Assert.True(hitboxes.slideHitbox.activeSelf);
        // Moving the player up and stepping once makes the following specials air actions.
        Play.Player.transform.position = new Vector2(0, 8);
        Engine.Step();
        Special(0, -1);
        Assert.Equal(-12, body.velocity.y, 1);
        Assert.True(hitboxes.bottomHitbox.activeSelf);
        Special(0, 1);
        Assert.Equal(12, body.velocity.y, 1);
        Assert.True(hitboxes.topHitbox.activeSelf);
        // A second up special in the same air time does not reset the rise.
        Special(0, 1);
        Assert.True(body.velocity.y < 11.9f);
        Special(1, 0);
        Assert.Equal(10, body.velocity.x, 1);
        Assert.True(hitboxes.slideHitbox.activeSelf);
        // A second sideways special, even in the other direction, does not give the speed of 10
        // again.
        Special(-1, 0);
        Assert.True(body.velocity.x > -9);
        // Each diagonal is its own action, so both still fire after the straight ones are spent.
        Special(1, -1);
        Assert.True(hitboxes.sweepHitbox.activeSelf);
        Special(1, 1);
        Assert.True(hitboxes.uppercutHitbox.activeSelf);
    }

    [Fact]
    public void MovingGroundAndEasyform()
    {
        Play.Start(extra: () =>
        {
            // The lift moves between x 30 and 60 and carries the player placed on top of it.
            BossMovement mover = Level.Box("Lift", "Ground", new Vector2(40, 3), new Vector2(4, 0.5f), false).gameObject.AddComponent<BossMovement>();
            mover.moveLimitLeft = 30;
            mover.moveLimitRight = 60;
            GameObject easyform = Level.Box("Easyform", "Ground", new Vector2(50, 3), new Vector2(4, 0.5f), false).gameObject;
            BoxCollider2D zone = easyform.AddComponent<BoxCollider2D>();
            zone.size = new Vector2(4, 3);
            zone.isTrigger = true;
            easyform.AddComponent<Easyform>();
        });
        Transform player = Play.Player.transform;
        Transform lift = GameObject.Find("Lift").transform;
        player.position = new Vector2(40, 4.5f);
        Engine.Run(1);
        float offset = player.position.x - lift.position.x;
        Engine.Run(1);
        Assert.True(lift.position.x > 43);
        // The offset to the lift is unchanged to two decimals, so the player rode it rather than
        // sliding off.
        Assert.Equal(offset, player.position.x - lift.position.x, 2);
        Assert.Equal(4.25f, player.position.y, 1);

        player.position = new Vector2(50, 5);
        Engine.Run(2);
        // Dropped from 5, the player ends at 1, below the platform at 3, so the Easyform let the
        // player pass down through it.
        Assert.Equal(1, player.position.y, 1);
    }

    [Fact]
    public void OnBeatWindows()
    {
        Play.Start();
        var body = Play.Player.GetComponent<Rigidbody2D>();
        PlayerHitboxManager hitboxes = PlayerHitboxManager.instance;
        // Pressed too early, the shot has left the buffer before the beat.
        Play.UntilBeat();
        // 0.22 s after a beat the press is too early to be held until the next one.
        Engine.Run(0.22f);
        Play.Press("Shoot");
        Play.UntilBeat();
        Assert.Empty(Play.PlayerBullets());

        // A jump buffered before the beat jumps on it, with the top hitbox on for a second.
        Engine.Run(0.4f);
        Input.SetAxis("Vertical", 1);
        Play.Press("Special");
        Input.SetAxis("Vertical", 0);
        Play.UntilBeat();
        Assert.Equal(12, body.velocity.y, 1);
        Engine.Run(0.8f);
        Assert.True(hitboxes.topHitbox.activeSelf);
        // The hitbox was on 0.8 s after the jump and is off by 1.1 s, which brackets about a
        // second.
        Engine.Run(0.3f);
        Assert.False(hitboxes.topHitbox.activeSelf);

        // A ground pound buffered in the air pounds again on the beat, armed to shoot.
        Play.UntilBeat();
        Engine.Run(0.38f);
        Play.Player.transform.position = new Vector2(0, 12);
        Engine.Step();
        Input.SetAxis("Vertical", -1);
        Play.Press("Special");
        Input.SetAxis("Vertical", 0);
        var emit = hitboxes.bottomHitbox.GetComponent<EmitOnContact>();
        // Pressed before the beat, the pound is not yet armed.
        Assert.False(emit.canEmit);
        Play.UntilBeat();
        Assert.True(emit.canEmit);

        // Just after a beat, the pound is armed at once.
        emit.canEmit = false;
        Engine.Run(2);
        Play.UntilBeat();
        // 1.6 places the player just above the ground, right after a beat.
        Play.Player.transform.position = new Vector2(0, 1.6f);
        Engine.Step();
        Input.SetAxis("Vertical", -1);
        Play.Press("Special");
        Input.SetAxis("Vertical", 0);
        Assert.True(emit.canEmit);
    }

    [Fact]
    public void CongratulationTiers()
    {
        // Each tuple is a score, a lives count and the expected text. Both 999 points and zero
        // lives expect an empty text.
        foreach (var (score, lives, text) in new[] { (5, 3, "Good fight was had by all, I'm pooped."), (11, 3, "You have much to learn."), (999, 3, ""), (0, 0, "") })
        {
            // A one-second click track ends within the 1.2 s run below.
            Play.Start(Level.ClickTrack(120, 1));
            ScoreManager.instance.score = score;
            Play.Player.GetComponent<PlayerHealth>().livesNumber = lives;
            Engine.Run(1.2f);
            Assert.Equal(text, Play.Player.GetComponent<CongraluateOnSongEnd>().congratsText.text);
        }
    }

    [Fact]
    public void CameraFreeBoundsAndShake()
    {
        // Flags the level as a free-camera scene before its first frame runs.
        Play.Start(extra: () => GameObject.Find("Game Manager").GetComponent<GameManager>().scenesWithFreeCamera = new[] { Level.sceneName });
        Transform camera = GameObject.Find("Main Camera").transform;
        CameraController2D controller = CameraController2D.instance;
        Engine.Run(3);
        Assert.Equal(1, camera.position.y, 1);

        // A flagged bound pulls against the follow, to about halfway.
        controller.leftBound = new Vector2(-10, 1);
        controller.camReachedLeftBound = true;
        Engine.Run(3);
        // With the follow target near 0 and the bound at -10, the camera settles between -6 and
        // -4.
        Assert.InRange(camera.position.x, -6f, -4f);

        controller.camReachedLeftBound = false;
        controller.shakeAmount = controller.smallShakeAmount;
        controller.shakeDuration = 0.5f;
        controller.cameraShaking = true;
        Engine.Step();
        Assert.NotEqual(0, camera.position.z);
        // 0.6 s outlasts the 0.5 s shake, so z returns to 0.
        Engine.Run(0.6f);
        Assert.Equal(0, camera.position.z);
    }

    [Fact]
    public void BeatsNeedATimedPlayingTrack()
    {
        Play.Start();
        BPMManager.instance.targetClip = null;
        BPMManager.instance.BpmToSeconds();
        // With no target clip, 120 bpm gives 60 / 120 = 0.5 seconds a beat.
        Assert.Equal(0.5f, BPMManager.instance.beatSeconds);

        AudioManager.instance.StopMusic(0);
        bool turn = TurnManager.instance.isEnemyTurn;
        Engine.Run(1);
        Assert.Equal(turn, TurnManager.instance.isEnemyTurn);
        // Played again, the track beats from its start.
        AudioManager.instance.PlayMusic(0);
        // 0.06 s after playing again the turn flips, so beats count from the track's start.
        Engine.Run(0.06f);
        Assert.NotEqual(turn, TurnManager.instance.isEnemyTurn);
    }

    [Fact]
    public void PoolsGrowOnlyWhenAllAreInUse()
    {
        Play.Start();
        PlayerBulletPool pool = PlayerBulletPool.instance;
        GameObject first = pool.GetBullet();
        // GetBullet does not activate what it returns, so an inactive bullet is handed out again.
        Assert.Same(first, pool.GetBullet());
        first.SetActive(true);
        // Only when the bullet is active does the pool hand out a different one.
        Assert.NotSame(first, pool.GetBullet());
        first.SetActive(false);
        Assert.Same(first, pool.GetBullet());
        pool.ResetPool();
        // One step passes before first compares equal to null, and GetBullet still supplies a
        // bullet afterwards.
        Engine.Step();
        Assert.True(first == null);
        Assert.NotNull(pool.GetBullet());
        // Asking for a tag the pool lacks throws KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => ObjectPool.instance.GetObject("Snake"));
    }
}
