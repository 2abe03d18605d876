/*
 * Drives ZTts one frame at a time through PlayerLoop. Tts resets the loop, adds the component and
 * steps once before returning. Speak starts a clip, and IsSpeak stays true until the clip ends.
 * GetLipsync is positive while the clip plays and returns to zero afterward.
 */
using UnityEngine;
using Xunit;

// ZTts speaking through espeak-ng (the ttscaller stand-in) on the stand-in's frame loop
public class ZTtsTests
{
	private const string Sentence = "こんにちは、きょうはいいてんきですね";

	private static ZTts Tts()
	{
		PlayerLoop.Reset();
		ZTts tts = new GameObject("A").AddComponent<ZTts>();
		PlayerLoop.Step();
		return tts;
	}

	// frames until IsSpeak falls
	private static int Frames(ZTts tts, ref float lipsync)
	{
		int frames = 0;
		// The cap of 1200 frames, or 20 seconds at 60 frames per second, ends the loop if speech
		// never stops.
		while (tts.IsSpeak() && frames < 1200) {
			PlayerLoop.Step();
			frames++;
			lipsync = Mathf.Max(lipsync, tts.GetLipsync());
		}
		return frames;
	}

	private static int Frames(string text, float speed)
	{
		ZTts tts = Tts();
		tts.Speak(text, speed);
		float lipsync = 0;
		return Frames(tts, ref lipsync);
	}

	[Fact]
	public void SpeaksForTheClipsLengthWithLipsync()
	{
		ZTts tts = Tts();
		tts.SetVoice("aq_f3a", 100, 1.0f, 0.85f);
		tts.Speak(Sentence, 1.0f);
		Assert.True(tts.IsSpeak());
		float lipsync = 0;
		int frames = Frames(tts, ref lipsync);
		Assert.True(lipsync > 0);
		Assert.False(tts.IsSpeak());
		Assert.Equal(0f, tts.GetLipsync());
		// 16-bit mono samples at 22050 Hz after a 44-byte header; espeak-ng varies by some ms
		float seconds = (ZTts.calcAquestalk(Sentence, "aq_f3a", 100) - 44) / 2 / 22050f;
		Assert.InRange(frames, seconds * 60 - 3, seconds * 60 + 3);
	}

	[Fact]
	public void LengthFollowsTextAndSpeed()
	{
		int normal = Frames(Sentence, 1.0f);
		// A shorter text, or the same text at double speed, must take under 60% of the normal
		// number of frames.
		Assert.True(Frames("こんにちは", 1.0f) < normal * 0.6f);
		Assert.True(Frames(Sentence, 2.0f) < normal * 0.6f);
		Assert.True(Frames("<aquestalk>こんにちは</aquestalk>", 1.0f) > 0);
	}

	[Fact]
	public void EmptyTextSpeaksNothing()
	{
		ZTts tts = Tts();
		tts.Speak("", 1.0f);
		Assert.False(tts.IsSpeak());
	}

	[Fact]
	public void StopEnds()
	{
		ZTts tts = Tts();
		tts.Speak(Sentence, 1.0f);
		// Half a second passes before Stop, so speech is cut off partway through; lipsync is
		// checked only after one more frame.
		PlayerLoop.Run(0.5f);
		tts.Stop();
		Assert.False(tts.IsSpeak());
		PlayerLoop.Step();
		Assert.Equal(0f, tts.GetLipsync());
	}
}
