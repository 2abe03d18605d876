/*
 * Hands a narrator's talk and voice commands to the ZTts found on the same object in Start, and
 * reports speaking from it; reset and clearStatus both stop speech.
 */
using UnityEngine;

// narrator: talk, setvoice
public class ZNarrator : MonoBehaviour
{
	public bool wait;

	private ZTts tts;

	void Start()
	{
		tts = GetComponent<ZTts>();
	}

	public void Talk(string text)
	{
		tts.Speak(text, 1.0f);
	}

	public void Setvoice(string voicetype, float speed, float level, float lpf)
	{
		tts.SetVoice(voicetype, speed, level, lpf);
	}

	public bool IsTalk()
	{
		return tts.IsSpeak();
	}

	public void reset()
	{
		tts.Stop();
	}

	public void clearStatus()
	{
		tts.Stop();
	}

	public void clearWaiting()
	{
		wait = false;
	}
}
