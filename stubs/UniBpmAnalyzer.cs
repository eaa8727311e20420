// A small working replacement for the UniBpmAnalyzer library, which finds the tempo of an AudioClip.
// Written here from what BPMManager needs: the tempo whose beat grid best lines up with the clip's onsets.
using System;
using UnityEngine;

public static class UniBpmAnalyzer
{
    const int framesPerSecond = 200;
    const int minBpm = 60;
    const int maxBpm = 400;

    /// <summary>
    /// Returns the tempo in beats per minute, or -1 for a null clip.
    /// </summary>
    public static int AnalyzeBpm(AudioClip clip)
    {
        if (clip == null)
            return -1;
        float[] onsets = Onsets(clip);
        double frameRate = (double)clip.frequency / Hop(clip);
        int best = minBpm;
        double bestScore = -1;
        for (int bpm = minBpm; bpm <= maxBpm; bpm++)
        {
            double score = Score(onsets, 60.0 * frameRate / bpm);
            if (score > bestScore)
            {
                best = bpm;
                bestScore = score;
            }
        }
        return best;
    }

    /// <summary>
    /// The rise in energy from each short frame of the mono mix to the next, widened by a frame on
    /// each side so that a beat that falls between frames still counts.
    /// </summary>
    static float[] Onsets(AudioClip clip)
    {
        var samples = new float[clip.samples * clip.channels];
        clip.GetData(samples, 0);
        int hop = Hop(clip);
        var energy = new float[clip.samples / hop];
        for (int i = 0; i < samples.Length; i++)
            if (i / clip.channels / hop < energy.Length)
                energy[i / clip.channels / hop] += samples[i] * samples[i];
        var rise = new float[energy.Length];
        for (int i = 0; i < energy.Length; i++)
            rise[i] = Math.Max(0, energy[i] - (i > 0 ? energy[i - 1] : 0));
        var onsets = new float[rise.Length];
        for (int i = 0; i < rise.Length; i++)
            onsets[i] = Math.Max(rise[i], Math.Max(i > 0 ? rise[i - 1] : 0, i + 1 < rise.Length ? rise[i + 1] : 0));
        return onsets;
    }

    static int Hop(AudioClip clip) => Math.Max(1, clip.frequency / framesPerSecond);

    /// <summary>
    /// The best sum of onsets on a grid of this period over all its phases, divided by the square
    /// root of the grid's size, so that neither half nor double the tempo scores as well as the tempo.
    /// </summary>
    static double Score(float[] onsets, double period)
    {
        double best = 0;
        for (int phase = 0; phase < period; phase++)
        {
            double sum = 0;
            int count = 0;
            for (double t = phase; t < onsets.Length; t += period, count++)
                sum += onsets[(int)Math.Round(t) < onsets.Length ? (int)Math.Round(t) : onsets.Length - 1];
            if (count > 0)
                best = Math.Max(best, sum / Math.Sqrt(count));
        }
        return best;
    }
}
