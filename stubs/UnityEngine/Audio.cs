// Stand-in for the Unity engine's AudioSource and AudioClip: clips hold samples and a playing
// source moves through them in time. Nothing is played aloud.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2,
    }

    public enum AudioClipLoadType
    {
        DecompressOnLoad = 0,
        CompressedInMemory = 1,
        Streaming = 2,
    }

    public sealed class AudioClip : Object
    {
        float[] data = new float[0];

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public AudioClipLoadType loadType { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        /// <summary>Copies the samples from that offset; past the clip's end come zeros.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++)
            {
                int index = offsetSamples * channels + i;
                data[i] = index < this.data.Length ? this.data[index] : 0f;
            }
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public float volume { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
        public int timeSamples { get; set; }

        public void Play() => isPlaying = clip;

        public void Stop()
        {
            isPlaying = false;
            timeSamples = 0;
        }

        internal override void EngineUpdate()
        {
            if (isPlaying)
            {
                timeSamples += (int)(Time.deltaTime * clip.frequency);
                if (timeSamples >= clip.samples)
                {
                    Stop();
                }
            }
        }
    }
}
