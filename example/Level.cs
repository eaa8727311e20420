/*
 * Builds the one playable level in code. NameLayers gives the game's layer names to user layers 8
 * and up, and Build then creates every object of the scene and wires the managers, UI, pools,
 * player and enemy to one another. NameLayers has to run before Build, because Object looks each
 * layer up by name. ClickTrack makes synthetic audio that serves both as a song and as the hit
 * sound. Object and Box are the creation helpers the building methods go through, and BuildPlayer
 * fills in the player's components, events and hitboxes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What Unity's Tags and Layers settings and a level's scene file would hold, built from the
/// game's own classes.
/// </summary>
public static class Level
{
    /// <summary>
    /// The same name is the key in the MusicManager table built below, which maps this scene to
    /// music track 0.
    /// </summary>
    public const string sceneName = "Level 1";
    /// <summary>
    /// Eleven names, placed from layer 8 on because Unity keeps layers 0 to 7 for built-in ones, so
    /// Ground is 8 and Room is 18.
    /// </summary>
    static readonly string[] layers = { "Ground", "Wall", "Player", "Enemy", "Bullet", "Player Bullet", "Hitbox", "Destroyable", "Boss Zone Enter", "Boss Zone Exit", "Room" };

    public static void NameLayers()
    {
        // Name i goes to layer 8 + i, so the array's order fixes each layer's number, and
        // inserting a name renumbers every name after it.
        for (int i = 0; i < layers.Length; i++)
            LayerMask.SetLayerName(8 + i, layers[i]);
    }

    /// <summary>
    /// A mono click track: a short decaying 1 kHz tone on every beat, over a soft 220 Hz hum.
    /// </summary>
    public static AudioClip ClickTrack(float bpm, float seconds)
    {
        // Sample rate in Hz, so sample index i lies at time i / 22050 seconds.
        const int frequency = 22050;
        // The length is truncated, so ClickTrack(120, 10) gives 220500 samples.
        var data = new float[(int)(seconds * frequency)];
        for (int i = 0; i < data.Length; i++)
        {
            // Time since the last beat is the sample's time modulo the beat period. At 120 bpm the
            // period is 0.5 s, so sample 11025 (0.5 s) gives 0 and starts a click.
            float sinceBeat = i / (float)frequency % (60f / bpm);
            // The hum alone peaks at 0.1.
            data[i] = 0.1f * Mathf.Sin(2 * Mathf.PI * 220 * i / frequency);
            // Each click lasts 30 ms, and its 0.8 amplitude fades linearly to 0 at 0.03 s, so
            // click plus hum stays within ±0.9.
            if (sinceBeat < 0.03f)
                data[i] += 0.8f * Mathf.Sin(2 * Mathf.PI * 1000 * sinceBeat) * (1 - sinceBeat / 0.03f);
        }
        AudioClip clip = AudioClip.Create("Click " + bpm, data.Length, 1, frequency, false);
        clip.SetData(data, 0);
        return clip;
    }

    public static GameObject Object(string name, string layer, Vector2 position, Transform parent = null)
    {
        // NameToLayer finds only names set by NameLayers or Unity's built-in ones such as Default
        // and UI.
        var go = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
        // The parent is set before the position, and position is in world space, so the object
        // ends up at the given point whatever its parent.
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    public static BoxCollider2D Box(string name, string layer, Vector2 position, Vector2 size, bool isTrigger, Transform parent = null)
    {
        BoxCollider2D box = Object(name, layer, position, parent).AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    /// <summary>
    /// Puts the control at the origin on the UI layer under the canvas; an inactive control is
    /// switched off before its component is added.
    /// </summary>
    static T UI<T>(string name, Transform canvas, bool active = true) where T : Component
    {
        GameObject go = Object(name, "UI", Vector2.zero, canvas);
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The template is parented under the inactive Prefabs object, so it stays inactive in the
    /// hierarchy and is only handed to a pool.
    /// </summary>
    static GameObject BulletPrefab(string name, string layer, Transform prefabs)
    {
        GameObject bullet = Object(name, layer, Vector2.zero, prefabs);
        // A trigger circle of radius 0.25, so bullets report contacts without pushing bodies.
        bullet.AddComponent<CircleCollider2D>().radius = 0.25f;
        bullet.GetComponent<CircleCollider2D>().isTrigger = true;
        bullet.AddComponent<Animator>();
        bullet.AddComponent<AnimationManager>();
        bullet.AddComponent<Bullet>().m_WhatIsWall = LayerMask.GetMask("Wall");
        return bullet;
    }

    static GameObject Hitbox(string name, Transform player, Vector2 position)
    {
        // The position is an offset from the player, turned into a world point because Object sets
        // world positions. For example, (0, 1) on a player at (0, 1) puts the top hitbox at (0,
        // 2).
        GameObject hitbox = Box(name, "Hitbox", (Vector2)player.position + position, new Vector2(0.8f, 0.4f), true, player).gameObject;
        hitbox.AddComponent<DestroyTile>().destroyableTiles = new[] { "Destroyable" };
        hitbox.AddComponent<EmitOnContact>().m_WhatCanContact = new[] { "Ground", "Destroyable", "Wall", "Enemy" };
        // Every hitbox starts switched off.
        hitbox.SetActive(false);
        return hitbox;
    }

    /// <summary>
    /// The level scene: camera, spawn point, ground, player, managers, UI, pools and an enemy.
    /// </summary>
    public static void Build(AudioClip song)
    {
        // Container for templates, switched off so that the level exit and the bullet templates
        // under it stay inactive.
        Transform prefabs = Object("Prefabs", "Default", Vector2.zero).transform;
        prefabs.gameObject.SetActive(false);

        // The camera starts 4 units up, the same height BuildPlayer gives CameraController2D as
        // camHeight.
        GameObject camera = Object("Main Camera", "Default", new Vector2(0, 4));
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShake>();
        GameObject spawn = Object("Spawn Position", "Default", new Vector2(0, 1));
        // The ground is 400 wide and 1 tall, centred at y = -0.5. Its top is at y = 0, one unit
        // below the spawn point.
        Box("Ground", "Ground", new Vector2(0, -0.5f), new Vector2(400, 1), false);

        GameManager gameManager = Object("Game Manager", "Default", Vector2.zero).AddComponent<GameManager>();
        // A 2 by 2 trigger made under Prefabs, so the level exit starts inactive.
        gameManager.levelExit = Box("Level Exit", "Default", Vector2.zero, new Vector2(2, 2), true, prefabs).gameObject;
        gameManager.levelExit.AddComponent<LevelExit>();

        GameObject audio = Object("Audio Manager", "Default", Vector2.zero);
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        // Three music sources, but only music[0] gets a clip, and that is the track MusicManager
        // maps this scene to.
        audioManager.music = new AudioSource[3];
        for (int i = 0; i < audioManager.music.Length; i++)
            audioManager.music[i] = Object("Music " + i, "Default", Vector2.zero, audio.transform).AddComponent<AudioSource>();
        audioManager.music[0].clip = song;
        audioManager.sfx = new[] { Object("Hit Sound", "Default", Vector2.zero, audio.transform).AddComponent<AudioSource>() };
        // At 600 bpm a beat is 0.1 s, the same as the clip's length of 2205 samples, so the hit
        // sound is one 30 ms click over the hum.
        audioManager.sfx[0].clip = ClickTrack(600, 0.1f);
        audioManager.masterMixer = new AudioMixerGroup();
        // The music and SFX groups share the master group's mixer, so all three groups set
        // parameters on one AudioMixer.
        audioManager.musicMixer = new AudioMixerGroup { audioMixer = audioManager.masterMixer.audioMixer };
        audioManager.sfxMixer = new AudioMixerGroup { audioMixer = audioManager.masterMixer.audioMixer };
        MusicManager musicManager = audio.AddComponent<MusicManager>();
        musicManager.sceneNames = new[] { sceneName };
        musicManager.sceneTracks = new[] { 0 };
        audio.AddComponent<AudioLoudnessTester>();
        Object("BPM Manager", "Default", Vector2.zero).AddComponent<BPMManager>();

        Transform canvas = Object("Canvas", "UI", Vector2.zero).transform;
        UIManager ui = canvas.gameObject.AddComponent<UIManager>();
        ui.blackScreen = UI<Image>("Black Screen", canvas).gameObject;
        // Opaque from the start, so fading out with FadingBlack(false) runs alpha from 1 to 0.
        ui.blackScreen.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        // The pause and options screens start hidden.
        ui.pauseScreen = UI<Image>("Pause Screen", canvas, false).gameObject;
        ui.optionsScreen = UI<Image>("Options Screen", canvas, false).gameObject;
        ui.yourTurnText = UI<TMP_Text>("Your Turn", canvas).gameObject;
        ui.theirTurnText = UI<TMP_Text>("Their Turn", canvas).gameObject;
        ui.ammoText = UI<TMP_Text>("Ammo", canvas);
        ui.masterVolSlider = UI<Slider>("Master Volume", canvas);
        ui.musicVolSlider = UI<Slider>("Music Volume", canvas);
        ui.sfxVolSlider = UI<Slider>("SFX Volume", canvas);
        audioManager.inputBias = UI<TMP_InputField>("Bias", canvas);

        GameObject turns = Object("Turn Manager", "Default", Vector2.zero);
        turns.AddComponent<TurnManager>();
        turns.AddComponent<AudioSyncTurnSwapper>();
        ScoreManager score = Object("Score Manager", "Default", Vector2.zero).AddComponent<ScoreManager>();

        ObjectPool pool = Object("Object Pool", "Default", Vector2.zero).AddComponent<ObjectPool>();
        // The pool's list holds the single Bullet template; both enemy moves below set objectToGet
        // to "Bullet".
        Engine.SetField(pool, "objects", new List<GameObject> { BulletPrefab("Bullet", "Bullet", prefabs) });
        PlayerBulletPool playerBullets = Object("Player Bullet Pool", "Default", Vector2.zero).AddComponent<PlayerBulletPool>();
        Engine.SetField(playerBullets, "pooledBullet", BulletPrefab("Player Bullet", "Player Bullet", prefabs));

        // The Congratulations text is created here and passed in, and ScoreManager is passed as
        // its base type Score.
        BuildPlayer(spawn.transform.position, camera.transform, score, UI<TMP_Text>("Congratulations", canvas));

        // A 1 by 1 trigger at (8, 4) on the Enemy layer, which the player's health lists as
        // harmful.
        GameObject enemy = Box("Enemy", "Enemy", new Vector2(8, 4), new Vector2(1, 1), true).gameObject;
        Spiral spiral = enemy.AddComponent<Spiral>();
        spiral.objectToGet = "Bullet";
        DoubleSpiral doubleSpiral = enemy.AddComponent<DoubleSpiral>();
        doubleSpiral.objectToGet = "Bullet";
        // Both moves sit on the enemy object and are handed to AudioSyncMoveManager in this order.
        enemy.AddComponent<AudioSyncMoveManager>().moves = new List<Move> { spiral, doubleSpiral };
        enemy.AddComponent<AudioSyncRotate>().rotateStep = 15;
    }

    static void BuildPlayer(Vector2 position, Transform camera, Score score, TMP_Text congratsText)
    {
        GameObject player = Object("Player", "Player", position);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        BoxCollider2D body = player.AddComponent<BoxCollider2D>();
        // The body box is 0.8 by 1, and the feet circle sits 0.5 below the centre, at the body's
        // bottom edge.
        body.size = new Vector2(0.8f, 1);
        CircleCollider2D feet = player.AddComponent<CircleCollider2D>();
        feet.offset = new Vector2(0, -0.5f);
        // One unit below the player in world space; the same transform serves the controller and
        // MoveWithGround.
        Transform groundCheck = Object("Ground Check", "Player", position + new Vector2(0, -1), player.transform).transform;

        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.animator = player.AddComponent<Animator>();
        CharacterController2D controller = player.AddComponent<CharacterController2D>();
        movement.controller = controller;
        controller.m_NormalJumpForce = 12;
        controller.m_BigJumpForce = 18;
        controller.m_SlideForce = 10;
        Engine.SetField(controller, "m_AirControl", true);
        Engine.SetField(controller, "m_WallSlideSpeed", 2f);
        // GetMask returns an int, so it is cast to LayerMask. The controller counts Ground and
        // Destroyable as ground, while MoveWithGround below uses Ground alone.
        Engine.SetField(controller, "m_WhatIsGround", (LayerMask)LayerMask.GetMask("Ground", "Destroyable"));
        Engine.SetField(controller, "m_WhatIsWall", (LayerMask)LayerMask.GetMask("Wall"));
        Engine.SetField(controller, "m_GroundCheck", groundCheck);
        Engine.SetField(controller, "m_CeilingCheck", Object("Ceiling Check", "Player", position + new Vector2(0, 0.6f), player.transform).transform);
        Engine.SetField(controller, "m_WallCheck", Object("Wall Check", "Player", position + new Vector2(0.5f, 0), player.transform).transform);
        Engine.SetField(controller, "m_CrouchDisableCollider", body);
        // Each event is created before its listener is added, because AddListener needs an
        // existing event object.
        controller.OnLandEvent = new UnityEvent();
        controller.OnLandEvent.AddListener(movement.OnLanding);
        controller.OnCrouchEvent = new CharacterController2D.BoolEvent();
        controller.OnCrouchEvent.AddListener(movement.OnCrouching);
        Engine.SetField(player.AddComponent<MoveWithGround>(), "ground", (LayerMask)LayerMask.GetMask("Ground"));
        Engine.SetField(player.GetComponent<MoveWithGround>(), "groundCheck", groundCheck);
        player.AddComponent<Dig>();

        PlayerHealth health = player.AddComponent<PlayerHealth>();
        // Only Bullet and Enemy hurt the player; Player Bullet is not listed, so the player's own
        // shots do not.
        health.harmfulLayers = new[] { "Bullet", "Enemy" };
        player.AddComponent<CameraShakeOnHit>().shakeDuration = 0.3f;
        CongraluateOnSongEnd congratulation = player.AddComponent<CongraluateOnSongEnd>();
        congratulation.score = score;
        congratulation.congratsText = congratsText;

        CameraController2D cameraController = player.AddComponent<CameraController2D>();
        cameraController.cam = camera;
        cameraController.camHeight = 4;
        cameraController.bossZoneEnter = LayerMask.GetMask("Boss Zone Enter");
        cameraController.bossZoneExit = LayerMask.GetMask("Boss Zone Exit");

        PlayerHitboxManager hitboxes = player.AddComponent<PlayerHitboxManager>();
        // The top and bottom hitboxes sit above and below the player; the other three sit 0.8 to
        // the right at different heights.
        hitboxes.topHitbox = Hitbox("Top Hitbox", player.transform, new Vector2(0, 1));
        hitboxes.bottomHitbox = Hitbox("Bottom Hitbox", player.transform, new Vector2(0, -1.1f));
        hitboxes.slideHitbox = Hitbox("Slide Hitbox", player.transform, new Vector2(0.8f, -0.6f));
        hitboxes.uppercutHitbox = Hitbox("Uppercut Hitbox", player.transform, new Vector2(0.8f, 0.6f));
        hitboxes.sweepHitbox = Hitbox("Sweep Hitbox", player.transform, new Vector2(0.8f, -0.9f));

        AudioSyncPlayer sync = player.AddComponent<AudioSyncPlayer>();
        sync.jumpBufferFrames = 10;
        sync.beatFrames = 10;
        sync.shootBufferFrames = 10;
        // AudioSyncPlayer gets the bottom, slide and top hitboxes, with the bottom one as its
        // plain hitbox.
        sync.hitbox = hitboxes.bottomHitbox;
        sync.slideHitbox = hitboxes.slideHitbox;
        sync.topHitbox = hitboxes.topHitbox;
        player.AddComponent<ShootController2D>();
    }
}
