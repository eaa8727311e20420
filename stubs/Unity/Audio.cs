// A plain stand-in for Unity's API, so that this game's scripts run here: clips of samples, sources
// that keep time as they play (no sound is made), mixer parameters, and WWW for local files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NAudio.Wave;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        /// <summary>
        /// Fills data with interleaved samples from the sample frame offsetSamples on; past the end reads 0.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++)
                data[i] = start + i < this.data.Length ? this.data[start + i] : 0;
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        bool paused;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        public int timeSamples => clip == null ? 0 : (int)(time * clip.frequency);

        public void Play()
        {
            time = 0;
            paused = false;
            isPlaying = clip != null;
        }

        public void Stop()
        {
            time = 0;
            paused = false;
            isPlaying = false;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }

        // A playing source keeps unscaled time and stops by itself at the end of its clip.
        internal void Advance(float seconds)
        {
            if (!isPlaying)
                return;
            time += seconds;
            if (time >= clip.length)
                Stop();
        }
    }

    public class WWW : IDisposable
    {
        readonly string path;
        public readonly byte[] bytes;

        public WWW(string url)
        {
            path = url.StartsWith("file:") ? new Uri(url).LocalPath : url;
            bytes = File.ReadAllBytes(path);
        }

        public string text => Encoding.UTF8.GetString(bytes);

        public AudioClip GetAudioClip()
        {
            using var reader = new WaveFileReader(path);
            ISampleProvider provider = reader.ToSampleProvider();
            var samples = new List<float>();
            var buffer = new float[4096];
            for (int read = provider.Read(buffer); read > 0; read = provider.Read(buffer))
                samples.AddRange(buffer[..read]);
            int channels = reader.WaveFormat.Channels;
            AudioClip clip = AudioClip.Create(Path.GetFileNameWithoutExtension(path), samples.Count / channels, channels, reader.WaveFormat.SampleRate, false);
            clip.SetData(samples.ToArray(), 0);
            return clip;
        }

        // The file is read whole on construction, so there is nothing left to release.
        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; } = new AudioMixer();
    }
}
