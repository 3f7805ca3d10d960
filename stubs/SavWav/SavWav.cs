/*
 * Stands in for SavWav, the helper script that saves a recorded AudioClip as a WAV file. Writes
 * 16-bit PCM, little-endian, with the clip's channels and frequency. Save's last argument is the
 * number of seconds kept from the start of the clip (the recording buffer is longer than the voice:
 * VoicemakerController passes 2 for jump voices, 4 for the others).
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class SavWav
{
    public static void Save(string fileName, AudioClip clip, string directory, int maxSeconds)
    {
        if (!fileName.ToLowerInvariant().EndsWith(".wav"))
        {
            fileName += ".wav";
        }
        Directory.CreateDirectory(directory);

        int channels = Math.Max(1, clip.channels);
        int frames = Math.Min(clip.samples, Math.Max(0, maxSeconds) * clip.frequency);
        float[] samples = new float[clip.samples * channels];
        clip.GetData(samples, 0);

        using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(directory, fileName))))
        {
            int dataBytes = frames * channels * 2;
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + dataBytes);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)channels);
            writer.Write(clip.frequency);
            writer.Write(clip.frequency * channels * 2);
            writer.Write((short)(channels * 2));
            writer.Write((short)16);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(dataBytes);
            for (int i = 0; i < frames * channels; i++)
            {
                writer.Write((short)(Math.Clamp(samples[i], -1f, 1f) * short.MaxValue));
            }
        }
    }
}
