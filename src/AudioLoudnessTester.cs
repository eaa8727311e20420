using UnityEngine;

/// <summary>
/// Every updateStep seconds, the mean absolute value of a block of the playing clip's samples at
/// the source's position; 0 while nothing plays.
/// </summary>
public class AudioLoudnessTester : MonoBehaviour
{
    public static AudioLoudnessTester instance;
    public AudioSource audioSource;
    public float updateStep = 0.1f;
    public int sampleDataLength = 1024;
    public float clipLoudness;

    private float currentUpdateTime;
    private float[] clipSampleData;

    void Awake()
    {
        instance = this;
        clipSampleData = new float[sampleDataLength];
    }

    void Update()
    {
        if (audioSource == null || !audioSource.isPlaying)
        {
            clipLoudness = 0f;
            return;
        }

        currentUpdateTime += Time.deltaTime;
        if (currentUpdateTime >= updateStep)
        {
            currentUpdateTime = 0f;
            audioSource.clip.GetData(clipSampleData, audioSource.timeSamples);
            clipLoudness = 0f;
            foreach (float sample in clipSampleData)
                clipLoudness += Mathf.Abs(sample);
            clipLoudness /= sampleDataLength;
        }
    }
}
