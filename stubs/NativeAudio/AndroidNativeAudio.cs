/*
 * Stands in for AndroidNativeAudio, the bridge to Android's SoundPool that AndroidNativeAudioPlayer
 * calls. One pool per NativeAudioType: loading gives sound ids, playing a loaded sound gives a stream
 * id (0 when the sound is not loaded, as SoundPool does, or the pool's streams are all in use until
 * stopped). Nothing is heard, so pausing, resuming and volumes change nothing.
 */
using System.Collections.Generic;

public static class AndroidNativeAudio
{
    private class Stream
    {
        public int soundId;
        public bool stopped;
    }

    private class Pool
    {
        public int maxStreams;
        public int nextId = 1;
        public Dictionary<int, string> sounds = new Dictionary<int, string>();
        public Dictionary<int, Stream> streams = new Dictionary<int, Stream>();
    }

    private static readonly Dictionary<NativeAudioType, Pool> pools = new Dictionary<NativeAudioType, Pool>();

    private static Pool GetPool(NativeAudioType audioType)
    {
        Pool pool;
        if (!pools.TryGetValue(audioType, out pool))
        {
            pool = new Pool();
            pools[audioType] = pool;
        }
        return pool;
    }

    public static void makePool(int maxStreams, NativeAudioType audioType)
    {
        GetPool(audioType).maxStreams = maxStreams;
    }

    public static void releasePool(NativeAudioType audioType)
    {
        pools.Remove(audioType);
    }

    public static int load(string path, NativeAudioType audioType)
    {
        Pool pool = GetPool(audioType);
        int id = pool.nextId++;
        pool.sounds[id] = path;
        return id;
    }

    public static int load(string path, string file, NativeAudioType audioType)
    {
        return load(System.IO.Path.Combine(path, file), audioType);
    }

    public static void unload(int soundId, NativeAudioType audioType)
    {
        Pool pool = GetPool(audioType);
        pool.sounds.Remove(soundId);
        List<int> ended = new List<int>();
        foreach (KeyValuePair<int, Stream> stream in pool.streams)
        {
            if (stream.Value.soundId == soundId) ended.Add(stream.Key);
        }
        foreach (int streamId in ended) pool.streams.Remove(streamId);
    }

    public static int play(int soundId, float leftVolume, float rightVolume, int priority, int loop, float rate, NativeAudioType audioType)
    {
        Pool pool = GetPool(audioType);
        if (!pool.sounds.ContainsKey(soundId))
        {
            return 0;
        }
        int live = 0;
        foreach (Stream s in pool.streams.Values)
        {
            if (!s.stopped) live++;
        }
        if (pool.maxStreams > 0 && live >= pool.maxStreams)
        {
            return 0;
        }
        int streamId = pool.nextId++;
        pool.streams[streamId] = new Stream { soundId = soundId };
        return streamId;
    }

    public static void stop(int streamId, NativeAudioType audioType)
    {
        Stream stream;
        if (GetPool(audioType).streams.TryGetValue(streamId, out stream)) stream.stopped = true;
    }

    public static void pause(int streamId, NativeAudioType audioType) { }

    public static void resume(int streamId, NativeAudioType audioType) { }

    public static void pauseAll(NativeAudioType audioType) { }

    public static void resumeAll(NativeAudioType audioType) { }

    public static void setVolume(int streamId, float leftVolume, float rightVolume, NativeAudioType audioType) { }
}
