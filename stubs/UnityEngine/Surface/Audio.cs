// Stands in for Unity's AudioSource and AudioSettings: play state on the runner's unscaled clock, nothing is heard.
namespace UnityEngine
{
    public static class AudioSettings
    {
        public static double dspTime => Time.unscaledTime;
    }

    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float start, pausedAt, pendingTime, p = 1;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        static float Now => Time.unscaledTime;
        float Length => clip != null ? clip.length : 0;
        // The clip position: the clock since the start, times the pitch; a loop wraps, a single play ends at the clip's end (position 0 again).
        float Position
        {
            get
            {
                if (!playing) return pendingTime;
                float pos = paused ? pausedAt : Mathf.Max(0, Now - start) * p;
                if (loop && Length > 0) return pos % Length;
                return pos < Length ? pos : 0;
            }
        }
        public float pitch { get => p; set { float pos = Position; p = value; if (playing && !paused) start = Now - (p != 0 ? pos / p : 0); } }
        public float time
        {
            get => Position;
            set { if (!playing) pendingTime = value; else if (paused) pausedAt = value; else start = Now - (p != 0 ? value / p : 0); }
        }
        public bool isPlaying => playing && !paused && clip != null && (loop || Mathf.Max(0, Now - start) * p < Length);
        public void Play() => PlayScheduled(Now);
        public void PlayScheduled(double when)
        {
            if (playing && paused) { UnPause(); return; }
            if (clip == null) return;
            start = (float)when - (p != 0 ? pendingTime / p : 0);
            pendingTime = 0;
            playing = true;
            paused = false;
        }
        public void Stop() { playing = paused = false; pendingTime = 0; }
        public void Pause() { if (!playing || paused) return; pausedAt = Mathf.Max(0, Now - start) * p; paused = true; }
        void UnPause() { if (!paused) return; start = Now - (p != 0 ? pausedAt / p : 0); paused = false; }
    }
}
