// Stands in for Unity's AudioClip and Microphone: clips hold samples (nothing is heard); the microphone records from the WAV file named by $MICROPHONE_WAV, else silence.
using System;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float[] data = new float[0];
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        // Interleaved samples from offsetSamples on, wrapping round the clip's end as Unity does.
        public bool GetData(float[] data, int offsetSamples)
        {
            if (this.data.Length == 0) return false;
            for (int i = 0; i < data.Length; i++) data[i] = this.data[(offsetSamples * channels + i) % this.data.Length];
            return true;
        }
        public bool SetData(float[] data, int offsetSamples)
        {
            if (this.data.Length == 0) return false;
            for (int i = 0; i < data.Length; i++) this.data[(offsetSamples * channels + i) % this.data.Length] = data[i];
            return true;
        }

        // A PCM 16-bit WAV file's samples; null if it is not one.
        internal static AudioClip FromWav(byte[] wav, string name)
        {
            if (wav == null || wav.Length < 12 || wav[0] != 'R' || wav[8] != 'W') return null;
            int ch = 0, rate = 0, bits = 0;
            for (int at = 12; at + 8 <= wav.Length; )
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, at, 4);
                int size = BitConverter.ToInt32(wav, at + 4), body = at + 8;
                if (id == "fmt ") { ch = BitConverter.ToInt16(wav, body + 2); rate = BitConverter.ToInt32(wav, body + 4); bits = BitConverter.ToInt16(wav, body + 14); }
                else if (id == "data" && ch > 0 && bits == 16)
                {
                    int count = Math.Min(size, wav.Length - body) / 2;
                    AudioClip clip = Create(name, count / ch, ch, rate, false);
                    for (int i = 0; i < count; i++) clip.data[i] = BitConverter.ToInt16(wav, body + 2 * i) / 32768f;
                    return clip;
                }
                at = body + size + (size & 1);
            }
            return null;
        }
    }

    public static class Microphone
    {
        static AudioClip clip;
        static float started;
        static bool recording, looping;

        // The clip is filled from $MICROPHONE_WAV (first channel, at the asked frequency); the recording lasts lengthSec on the runner's clock.
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            string file = Environment.GetEnvironmentVariable("MICROPHONE_WAV");
            AudioClip source = string.IsNullOrEmpty(file) || !File.Exists(file) ? null : AudioClip.FromWav(File.ReadAllBytes(file), "Microphone");
            if (source != null && source.samples > 0)
            {
                var all = new float[source.samples * source.channels];
                source.GetData(all, 0);
                var recorded = new float[Math.Min(clip.samples, (int)((long)source.samples * frequency / source.frequency))];
                for (int i = 0; i < recorded.Length; i++) recorded[i] = all[(int)((long)i * source.frequency / frequency) * source.channels];
                if (recorded.Length > 0) clip.SetData(recorded, 0);
            }
            started = Time.realtimeSinceStartup;
            recording = true;
            looping = loop;
            return clip;
        }

        public static bool IsRecording(string deviceName) { return recording && (looping || Time.realtimeSinceStartup - started < clip.length); }

        // What would have been recorded after the end stays silent.
        public static void End(string deviceName)
        {
            if (!recording) return;
            recording = false;
            int heard = (int)((Time.realtimeSinceStartup - started) * clip.frequency);
            if (!looping && heard < clip.samples) clip.SetData(new float[clip.samples - heard], heard);
        }
    }
}
