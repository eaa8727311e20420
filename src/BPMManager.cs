/*
 * Turns the current music clip's tempo into a beat length that other scripts read through the
 * static instance, and starts or stops platform management when audio is switched on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BPMManager : MonoBehaviour
{
    public float beatSeconds;
    public AudioClip targetClip;
    public static BPMManager instance;
    public PlatformManager platformManager;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The BPM is only analysed here when no clip was assigned in the Inspector; an assigned
        // clip leaves beatSeconds at whatever value it already had.
        if (targetClip == null)
        {
            targetClip = AudioManager.instance.music[AudioManager.instance.currentTrack].clip;
            BpmToSeconds();
        }
    }  

    public void BpmToSeconds()
    {
        float bpm = UniBpmAnalyzer.AnalyzeBpm(targetClip);

        if (bpm <= 0)
        {
            Debug.LogError("AudioClip is null.");
            return;
        }

        if (bpm > 0)
        {
            // Seconds per beat is 60 divided by beats per minute, so 120 BPM gives 0.5 seconds.
            beatSeconds = 60 / bpm;
            Debug.Log("The length of one beat is " + beatSeconds + " seconds");
        }
    }

    public void AudioOn()
    {
        platformManager.ResetPlatforms();
        StopCoroutine(platformManager.StartManagingPlatforms());
        StartCoroutine(platformManager.StartManagingPlatforms());
    }

    public void AudioOff()
    {
        StopCoroutine(platformManager.StartManagingPlatforms());
        StopCoroutine(platformManager.StopManagingPlatforms());
        platformManager.ResetPlatforms();
    }
}
