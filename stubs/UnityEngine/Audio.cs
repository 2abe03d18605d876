// A plain stand-in of the Unity engine (UnityEngine.dll): sound. A clip "plays" in frame time.
namespace UnityEngine
{
	public partial class AudioClip : Object
	{
		private float[] data;

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		public float length
		{
			get { return frequency == 0 ? 0.0f : (float)samples / frequency; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.channels = channels;
			clip.frequency = frequency;
			clip.data = new float[lengthSamples * channels];
			return clip;
		}

		public bool SetData(float[] values, int offsetSamples)
		{
			System.Array.Copy(values, 0, data, offsetSamples * channels, System.Math.Min(values.Length, data.Length - offsetSamples * channels));
			return true;
		}
	}

	public partial class AudioSource : Behaviour
	{
		public float volume = 1.0f;
		private AudioClip playing;
		private float position;
		private float startTime = -1.0f;
		private bool paused;

		public AudioClip clip { get; set; }

		// the play position in seconds; 0 without a clip
		public float time
		{
			get { return playing != clip || clip == null ? 0.0f : (startTime >= 0.0f ? Mathf.Min(Time.time - startTime, clip.length) : position); }
		}

		public bool isPlaying
		{
			get { return startTime >= 0.0f && playing == clip && clip != null && Time.time - startTime < clip.length; }
		}

		// plays the clip from the start, or on from where Pause left the same clip
		public void Play()
		{
			if (playing != clip || !paused) position = 0.0f;
			playing = clip;
			paused = false;
			startTime = Time.time - position;
		}

		// stops and rewinds
		public void Stop()
		{
			position = 0.0f;
			paused = false;
			startTime = -1.0f;
		}

		// holds the play position; isPlaying is false until UnPause
		public void Pause()
		{
			if (!isPlaying) return;
			position = time;
			paused = true;
			startTime = -1.0f;
		}

		// plays on from where Pause left the clip; nothing if it isn't paused
		public void UnPause()
		{
			if (paused) Play();
		}
	}

	public partial class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1.0f;
	}
}
