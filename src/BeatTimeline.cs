/*
 * The tempo of a game: the beat length in seconds for a number of beats per minute.
 */
public class BeatTimeline
{
	private float bpm;

	public BeatTimeline(float bpm)
	{
		this.bpm = bpm;
	}

	public float GetBeatLength()
	{
		return 60f / bpm;
	}
}
