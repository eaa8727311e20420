/*
 * Opens the listed doors once the current music track has played and ended.
 */
using UnityEngine;

public class OpenDoorOnSongEnd : MonoBehaviour
{
    public AudioSource audio;
    public Door[] doorsToOpen;
    bool audioStarted;
    bool startWaitForMusic;

    // Start is called before the first frame update
    void Start()
    {
        audio = AudioManager.instance.music[AudioManager.instance.currentTrack];
    }

    // Update is called once per frame
    void Update()
    {
        if (startWaitForMusic == true)
        {
            AudioManager.instance.StartCoroutine(AudioManager.instance.WaitForMusicEnd());
            startWaitForMusic = false;
        }
        // While the track plays, this only records that it started, so the doors cannot open
        // before playback begins.
        if (audio.isPlaying)
        {
            audioStarted = true;
            return;
        }
        if (audioStarted && AudioManager.instance.currentMusicEnded)
        { 
               for (int i = 0; i < doorsToOpen.Length;  i++)
            {                
                // Each door is told to stay open, and its MoveDoor coroutine is started on the
                // door itself toward its openPosition; clearing audioStarted limits this to once
                // per playback.
                doorsToOpen[i].keepDoorsOpen = true;
                doorsToOpen[i].StartCoroutine("MoveDoor", doorsToOpen[i].openPosition);
                audioStarted = false;
            }
        }
    }
}
