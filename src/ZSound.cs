/*
 * Plays a WAV clip on an AudioSource it adds to its own object, with instant level changes and
 * timed fades. Load starts a coroutine that resolves the file, reads its bytes from Resources or
 * through WWW, and builds a mono clip. A Play that arrives while the coroutine is still reading is
 * held in pending and repeated when the coroutine ends. Update moves an active fade forward each
 * frame, between the volumes that Fade captured.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

// sound: play, level, fade of a WAV file on its own AudioSource
public class ZSound : MonoBehaviour
{
	public bool waitPlay;
	public bool waitFade;

	private AudioSource source;
	private bool loading = false; // the file is being read
	private bool pending = false; // Play came before the file was read

	// fade
	private bool fade = false;
	private float fadefrom, fadeto, fadetime, fadespeed;

	void Awake()
	{
		source = gameObject.AddComponent<AudioSource>();
	}

	void Update()
	{
		if (fade == false) {
			return;
		}
		fadetime += Time.deltaTime;
		// Example: speed 2 after 30 frames of 1/60 s gives r = 0.25, a quarter of the way from
		// fadefrom to fadeto. Capping r at 1 also ends the fade.
		float r = fadetime / fadespeed;
		if (r >= 1.0f) {
			r = 1.0f;
			fade = false;
		}
		source.volume = Mathf.Lerp(fadefrom, fadeto, r);
	}

	// file typed by TFilePath: from Resources, a path or a URL
	public void Load(string file)
	{
		loading = true;
		StartCoroutine(LoadClip(file));
	}

	private IEnumerator LoadClip(string file)
	{
		TFILE_TYPE type = TFILE_TYPE.ANOTHER;
		gameObject.AddComponent<TFilePath>().FILENAME_PATH(ref file, ref type);
		byte[] bytes = null;
		if (type == TFILE_TYPE.RESOURCE) {
			TextAsset asset = Resources.Load(file, typeof(TextAsset)) as TextAsset;
			if (asset != null) {
				bytes = asset.bytes;
			}
		} else {
			WWW www = new WWW(file);
			yield return www;
			if (string.IsNullOrEmpty(www.error)) {
				bytes = www.bytes;
			}
		}
		WWUtils.Audio.WAV wav = bytes == null ? null : new WWUtils.Audio.WAV(bytes);
		if (wav != null && wav.SampleCount > 0) {
			source.clip = AudioClip.Create(name, wav.SampleCount, 1, wav.Frequency, false, false);
			source.clip.SetData(wav.LeftChannel, 0);
		} else {
			Debug.Log("sound: can't read " + file);
		}
		loading = false;
		if (pending == true) {
			Play();
		}
	}

	// from the start
	public void Play()
	{
		// A Play during loading is remembered, and a Play after loading clears that mark. A clip
		// set earlier, if any, still starts at once.
		pending = loading;
		if (source.clip != null) {
			source.Play();
		}
	}

	public void Level(string level)
	{
		fade = false;
		source.volume = toVolume(level);
	}

	// to level over speed seconds
	public void Fade(string level, float speed)
	{
		fadefrom = source.volume;
		fadeto = toVolume(level);
		fadespeed = speed;
		fadetime = 0.0f;
		fade = true;
	}

	// TVML level: "50%", or dB ("-6dB", "-6")
	private float toVolume(string level)
	{
		if (level.EndsWith("%")) {
			return float.Parse(level.TrimEnd('%'), CultureInfo.InvariantCulture) / 100.0f;
		}
		// Decibels become an amplitude factor 10^(dB/20): "-6dB" gives about 0.50 and "0" gives 1,
		// while "50%" gives 0.5.
		return Mathf.Pow(10.0f, float.Parse(level.Replace("dB", ""), CultureInfo.InvariantCulture) / 20.0f);
	}

	public bool IsPlay()
	{
		// A deferred Play counts as playing, so waiting on it doesn't end before the clip has
		// loaded.
		return pending || source.isPlaying;
	}

	public bool IsFade()
	{
		return fade;
	}

	public void clearStatus()
	{
		fade = false;
	}

	public void clearWaiting()
	{
		waitPlay = false;
		waitFade = false;
	}
}
