using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

/// <summary>
/// Central audio control: owns the music and effect sources, the mixer volumes, and end-of-track
/// tracking.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public float bias = 20; // Just incase beat map JSON is inaccurate, use bias. bias time represents minimum lenghth of time between clap and onset to determine whether a hit is foot (onset) or a clap (kick).
    public float timeStep = 0.25f; // Insertion time between now and track end to check no length after most recent time diff.
    public float timeToBeat = 0.05f; // How much time in advance bullets show up on mob
    public float restSmoothTime = 5f; // Maximum smooth time when changing pitch of splatter mob mouth animation 

    
    public AudioSource[] music;
    public AudioSource[] sfx;
    public int levelMusicToPlay;
    public int currentTrack;

    public bool currentMusicEnded;
    public TMPro.TMP_InputField inputBias;

    public AudioMixerGroup masterMixer;
    public AudioMixerGroup musicMixer;
    public AudioMixerGroup sfxMixer;

    // Start is called before the first frame update
    void Awake()
    {
        // The last AudioManager to wake replaces the static instance.
        instance = this;
    }

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Level Select")
        {
            // Arriving at Level Select stops the current track.
            instance.StopMusic(currentTrack);
        }
    }

    public void SetBias(TMPro.TMP_InputField input)
    {
        // float.Parse throws on empty or non-numeric text, leaving bias unchanged.
        bias = float.Parse(input.text);
    }

    public void PlayMusic(int musicToPlay)
    {
        // Stops every track so only one music source plays at a time.
        for (int i = 0; i < music.Length; i++)
        {
            music[i].Stop();
        }

        music[musicToPlay].Play();
        currentMusicEnded = false;
        // An earlier track's wait would otherwise mark this one ended.
        StopAllCoroutines();
        
        // The end wait times currentTrack, not musicToPlay, so call SetCurrentMusic first for the
        // flag to match this track.
        StartCoroutine(WaitForMusicEnd());
    }

    public void SetCurrentMusic(int musicToSet)
    {
        currentTrack = musicToSet;
        
        // The loudness tester then samples this source, and bullet speed follows it.
        AudioLoudnessTester.instance.audioSource = music[musicToSet];
    }

    public void StopMusic(int musicToStop)
    {
        music[musicToStop].Stop();
        currentMusicEnded = true;
    }
    public void PauseMusic(int musicToPlay)
    {
        music[musicToPlay].Pause();
    }

    public void UnPauseMusic(int musicToPlay)
    {
        music[musicToPlay].UnPause();
    }

    public void PlaySFX(int sfxToPlay)
    {
        sfx[sfxToPlay].Play();
    }

    public void SetMasterVolume()
    {
        masterMixer.audioMixer.SetFloat("MasterVol", UIManager.instance.masterVolSlider.value);
    }

    public void SetMusicVolume()
    {
        musicMixer.audioMixer.SetFloat("MusicVol", UIManager.instance.musicVolSlider.value);
    }

    public void SetSFXVolume()
    {
        sfxMixer.audioMixer.SetFloat("SFXVol", UIManager.instance.sfxVolSlider.value);
    }

    /// <summary>
    /// Waits the full clip length in scaled time, then marks the music as ended.
    /// </summary>
    public IEnumerator WaitForMusicEnd()
    {
        yield return new WaitForSeconds(music[currentTrack].clip.length);

        print("Audio Ended");

        currentMusicEnded = true;
    }
}
