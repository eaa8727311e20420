/*
 * Runs one scene's session: on start it finds the player, camera and spawn point, places the
 * player at spawn or at a saved checkpoint, starts the scene's music and fades in from black.
 * Pause, reset, level-end and menu methods then drive the UIManager, AudioManager, ScoreManager
 * and PlayerBulletPool singletons and load scenes by name, with PlayerPrefs keeping checkpoint and
 * unlock data between scenes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last GameManager to wake replaces any earlier one.
    /// </summary>
    public static GameManager instance;
    private Completed.BoardManager boardScript;
    private int level = 1;
    private System.Collections.Generic.List<GameObject> enemies;
    public string[] scenesWithFreeCamera;
    public GameObject camera;
    public GameObject player;
    public GameObject spawnPosition;
    public GameObject levelExit;
    public CameraController2D camControl;

    /// <summary>
    /// Name of the scene LevelEndCo loads after the fade-out.
    /// </summary>
    public string levelToLoad;
    public int musicToLoad;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // With the pause screen hidden, these two toggles open and then close it, leaving time
        // scale at 1 and the current track unpaused.
        PauseUnpause();
        PauseUnpause();
        if (spawnPosition == null)
            spawnPosition = GameObject.Find("Spawn Position");
        if (player == null)
            player = GameObject.Find("Player");
        if (camera == null)
            camera = GameObject.Find("Main Camera");
        if (camControl == null)
            camControl = GameObject.Find("Player").transform.GetComponent<CameraController2D>();
        Application.targetFrameRate = 60; //Lock framerate at the beginning

        player.transform.position = spawnPosition.transform.position;
        camera.transform.position = spawnPosition.transform.position;
        AudioManager.instance.SetCurrentMusic(MusicManager.instance.GetCurrentLevelMusic(SceneManager.GetActiveScene().name));
        Debug.Log("The current track is: " + AudioManager.instance.currentTrack);
        AudioManager.instance.PlayMusic(AudioManager.instance.currentTrack);
        AudioManager.instance.currentMusicEnded = false;


        //Fade screen
        UIManager.instance.blackScreen.SetActive(true);
        UIManager.instance.StartCoroutine("FadingBlack", false);


        //If checkpoint was reached -> go to that checkpoint pos
        if (PlayerPrefs.GetInt("Reached Checkpoint") != 0)
        {
            // Converting the Vector2 to a position sets z to 0.
            Vector2 checkpointPos = new Vector2(PlayerPrefs.GetFloat("CheckpointX"), PlayerPrefs.GetFloat("CheckpointY"));
            player.transform.position = checkpointPos;
        }

    }

    void Update()
    {
        if (Input.GetButtonDown("Pause"))
            PauseUnpause();
    }

    public void PauseUnpause()
    {
        // Pause state is read from whether the pause screen is active, so the screen and
        // Time.timeScale must stay in step.
        if (UIManager.instance.pauseScreen.activeInHierarchy)
        {
            Debug.Log("Unpaused");
            UIManager.instance.ClosePauseScreen();
            UIManager.instance.CloseOptions();
            AudioManager.instance.UnPauseMusic(AudioManager.instance.currentTrack);
            Time.timeScale = 1f;
        }
        else if (!UIManager.instance.pauseScreen.activeInHierarchy)
        {
            Debug.Log("Paused");
            AudioManager.instance.PauseMusic(AudioManager.instance.currentTrack);
            UIManager.instance.OpenPauseScreen();
            // Time scale 0 halts scaled time, yet Update still runs, so the Pause button can still
            // unpause.
            Time.timeScale = 0f;
        }
    }

    public void ResetLevel()
    {
        // LoadScene takes effect at the end of the frame, so the lines below still act on this
        // scene's objects and singletons.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        AudioManager.instance.music[AudioManager.instance.currentTrack].Stop();
        AudioManager.instance.currentMusicEnded = false;
        camControl.followPlayer = true;
        player.GetComponent<PlayerHealth>().ResetLives();
        ScoreManager.instance.score = 0;
        PlayerBulletPool.instance.SetAmmoAmount(0);
        // When called with the pause screen open, this toggle closes it and restores time scale 1.
        PauseUnpause();

    }

    /// <summary>
    /// Must be started with StartCoroutine; the 1 s and 2 s waits use scaled time and stall while
    /// the game is paused.
    /// </summary>
    public IEnumerator LevelEndCo()
    {
        player.GetComponent<CharacterController2D>().enabled = false;
        yield return new WaitForSeconds(1f);
        UIManager.instance.StartCoroutine("FadingBlack", true);
        yield return new WaitForSeconds(2f);
        // The key is the scene name plus " unlocked", so a scene named X gets the key "X
        // unlocked".
        PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + " unlocked", 1);
        PlayerBulletPool.instance.UpdateAmmoAmount();
        AudioManager.instance.StopMusic(AudioManager.instance.currentTrack);
        SceneManager.LoadScene(levelToLoad);
    }

    public void LoadLevel(string lvl)
    {
        SceneManager.LoadScene(lvl);
    }

    /// <summary>
    /// Runs once after the first scene loads, subscribing OnSceneLoaded to every later scene load.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public static void CallbackInitialization()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
    }

    private void InitGame() { }

    public void ReturnToMainMenu()
    {
        SceneManager.LoadScene("Main Menu");
    }
    public void ReturnToLevelSelect()
    {
        SceneManager.LoadScene("Level Select");
    }
    public void QuitGame()
    {
        Application.Quit();
    }
    public string GetActiveScene(string get)
    {
        // Only "name" in any letter case returns a value; other strings return null, and a null
        // argument throws.
        if (get.ToLower() == "name")
            return SceneManager.GetActiveScene().name;
        else return null;
    }
    public bool ActiveSceneHasFreeCamera()
    {
        // Exact, case-sensitive match; an empty array gives false.
        foreach (string s in scenesWithFreeCamera)
        {
            if (GetActiveScene("name") == s)
                return true;
        }
        return false;
    }
}
