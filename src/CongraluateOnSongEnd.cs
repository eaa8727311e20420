/*
 * Waits for the current music track to finish and, if the player still has lives, writes a closing
 * message chosen by score. Update records that the audio has played, and picks the message only
 * once playback stops and AudioManager reports that the track ended.
 */
using UnityEngine;
using TMPro;

public class CongraluateOnSongEnd : MonoBehaviour
{
    public AudioSource audio;
    public TMP_Text congratsText;
    bool audioStarted;
    bool startWaitForMusic;
    public Score score;
    bool congratulated;

    Health health;

    // Start is called before the first frame update
    void Start()
    {
        health = GetComponent<Health>();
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
        if (audio.isPlaying)
        {
            audioStarted = true;
            return;
        }

        // Clearing audioStarted means the message is chosen at most once per playback of the
        // track.
        if ((health.livesNumber > 0) && audioStarted && AudioManager.instance.currentMusicEnded)
        {
            ScoreBasedCongrats();
            audioStarted = false;
        }
    }

    void ScoreBasedCongrats()
    {
        if (congratulated == false)
        {
            // A score of 0, a score above 0 up to 10, and a score above 10 but below 999 each get
            // their own text, while 999 or more leaves the text unchanged.
            if (score.score == 0)
            {
                congratsText.text = "You...didn't get hit once... \nYour dodge game truly is glorious. Farewell.";
            }
            else if (0 < score.score && score.score <= 10)
            {
                congratsText.text = "Good fight was had by all, I'm pooped.";
            }
            else if (10 < score.score && score.score < 999)
            {
                congratsText.text = "You have much to learn.";
            }

        }
        // This is set even when no branch matched, so later calls never rewrite the text.
        congratulated = true;        
    }
    
}
