using UnityEngine;

/// <summary>
/// Base of the components that act on the beat of the playing track: OnBeat fires once each time
/// the track's playing time passes the next beat, shifted later by the bias in milliseconds.
/// </summary>
public class AudioSyncer : MonoBehaviour
{
    protected bool m_isBeat;
    private int lastBeat = -1;

    // How much time in advance bullets show up on mob, shared through AudioManager.
    protected float timeToBeat
    {
        get { return AudioManager.instance.timeToBeat; }
    }

    void Update()
    {
        OnUpdate();
    }

    public virtual void OnUpdate()
    {
        AudioSource track = AudioManager.instance.music[AudioManager.instance.currentTrack];
        float beatSeconds = BPMManager.instance.beatSeconds;
        if (!track.isPlaying || beatSeconds <= 0)
        {
            // A stopped track starts again from its first beat.
            if (!track.isPlaying && track.time == 0)
                lastBeat = -1;
            return;
        }

        int beat = Mathf.FloorToInt((track.time - AudioManager.instance.bias / 1000f) / beatSeconds);
        if (beat > lastBeat)
        {
            lastBeat = beat;
            OnBeat();
        }
        // A track set back in time waits for its next beat without firing the skipped ones.
        else if (beat < lastBeat)
            lastBeat = beat;
    }

    public virtual void OnBeat()
    {
        m_isBeat = true;
    }
}
