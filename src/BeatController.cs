/*
 * The game's beat clock. Play starts CurrentTime at 0 and gives each listener the beat length;
 * Update advances the clock by Time.deltaTime and for every beat it passes (beat n falls at n beat
 * lengths, so the first played beat is 1) calls EnteringBeat on all listeners, then Beat, then
 * LeavingBeat. Stop halts the clock and tells the listeners. Instance is the game scene's
 * controller, null elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeatController : MonoBehaviour
{
	public static BeatController Instance { get; private set; }

	public BeatTimeline Timeline { get; private set; }
	public float CurrentTime { get; private set; }

	private List<IBeatListener> listeners = new List<IBeatListener>();
	private bool playing;
	private int beatIndex;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (ReferenceEquals(Instance, this))
		{
			Instance = null;
		}
	}

	public void Initialize(BeatTimeline timeline)
	{
		Timeline = timeline;
	}

	public void AddBeatListener(IBeatListener listener)
	{
		listeners.Add(listener);
	}

	public void Play()
	{
		CurrentTime = 0;
		beatIndex = 0;
		playing = true;
		for (int i = 0; i < listeners.Count; i++)
		{
			listeners[i].Play(Timeline.GetBeatLength());
		}
	}

	public void Stop()
	{
		if (!playing)
		{
			return;
		}
		playing = false;
		for (int i = 0; i < listeners.Count; i++)
		{
			listeners[i].Stop();
		}
	}

	void Update()
	{
		if (!playing)
		{
			return;
		}
		CurrentTime += Time.deltaTime;
		float beatLength = Timeline.GetBeatLength();
		// A listener may stop the clock (the game ended) or add listeners while a beat is handed out.
		while (playing && CurrentTime >= (beatIndex + 1) * beatLength)
		{
			beatIndex++;
			float beatTime = beatIndex * beatLength;
			for (int i = 0; playing && i < listeners.Count; i++)
			{
				listeners[i].EnteringBeat(beatIndex, beatTime);
			}
			for (int i = 0; playing && i < listeners.Count; i++)
			{
				listeners[i].Beat(beatIndex, beatTime);
			}
			for (int i = 0; playing && i < listeners.Count; i++)
			{
				listeners[i].LeavingBeat(beatIndex, beatTime);
			}
		}
	}
}
