using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class EnginePartsTests
{
	static ZTvmlengine eng;

	// the example scene, its engine playing the script
	static void Play(string script)
	{
		eng = Script.Engine();
		eng.playScript(script);
	}

	static string Cam()
	{
		return ZCameraDB.getActiveCamera().name;
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.001f, actual.ToString());
	}

	static string Caption()
	{
		return GameObject.Find("subtitle").GetComponent<GUIText>().text;
	}

	// 0.5 s of 16-bit mono PCM at 8 kHz, as beep.bytes under Resources and beep.wav beside it
	static void SoundFolder()
	{
		// 4000 samples at 8000 Hz is 0.5 s.
		int n = 4000;
		MemoryStream m = new MemoryStream();
		BinaryWriter w = new BinaryWriter(m);
		w.Write(Encoding.ASCII.GetBytes("RIFF"));
		// The RIFF size is 4 for WAVE, 24 for the fmt chunk and 8 for the data header, plus the
		// samples.
		w.Write(36 + n * 2);
		w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
		// fmt holds: 16 bytes, PCM, mono, 8000 Hz, 16000 bytes a second, 2 bytes a frame, 16 bits.
		w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
		w.Write(Encoding.ASCII.GetBytes("data"));
		w.Write(n * 2);
		for (int i = 0; i < n; i++) w.Write((short)(8000 * Math.Sin(i * 0.3)));
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(dir + "/Resources");
		File.WriteAllBytes(dir + "/Resources/beep.bytes", m.ToArray());
		File.WriteAllBytes(dir + "/beep.wav", m.ToArray());
		// This is not RIFF, so it reads as no samples.
		File.WriteAllBytes(dir + "/x.ogg", Encoding.ASCII.GetBytes("OggS, not a WAV"));
		Application.dataPath = dir;
		TFilePath.datasearchpath = dir;
	}

	[Fact]
	public void WaitHoldsTheScriptAndResetRestoresTheCameras()
	{
		Play("camera: switch(name=CamAF)\n" +
			"camera: position(name=CamAF, x=1, y=2, z=3, rx=0, ry=90, rz=0, vangle=30)\n" +
			"wait(time=0.5)\n" +
			"direct: reset()\n");
		// Only the first line has run so far.
		Assert.Equal("CamA", Cam());
		PlayerLoop.Run(0.4f);
		// A pause and play inside the wait don't restart it, so 0.2 s more ends it.
		eng.pause();
		eng.play();
		Transform af = GameObject.Find("CamAF").transform;
		Assert.Equal("CamAF", Cam());
		Assert.False(GameObject.Find("CamA").GetComponent<Camera>().enabled);
		Assert.Equal(new Vector3(1, 2, 3), af.position);
		Assert.Equal(90, af.eulerAngles.y, 2);
		Assert.Equal(30, af.GetComponent<Camera>().fieldOfView);
		PlayerLoop.Run(0.2f);
		Assert.Equal("CamA", Cam());
		Assert.True(GameObject.Find("CamA").GetComponent<Camera>().enabled);
		// reset puts CamAF back to its starting place.
		Assert.Equal(new Vector3(0, 0.8f, -3.5f), af.position);
	}

	[Theory]
	[InlineData("uniform", 2.5)]
	[InlineData("humanlike", 1.5625)]
	[InlineData("servo", 6.32)]
	public void CameraMovesArriveAtTheTarget(string type, float at025)
	{
		PlayerLoop.Reset();
		GameObject go = new GameObject("cam");
		go.AddComponent<Camera>();
		ZCamera cam = go.AddComponent<ZCamera>();
		PlayerLoop.Step();
		cam.Move(10, 0, 0, 0, 90, 0, 30, 1, type);
		PlayerLoop.Run(0.25f);
		// At a quarter of 1 s: uniform gives 10 × 0.25, humanlike gives 10 × (3t² − 2t³) = 1.5625,
		// and servo gives 10 × (1 − e^−1) ≈ 6.32.
		Assert.Equal(at025, go.transform.position.x, 1);
		Assert.True(cam.IsMove());
		PlayerLoop.Run(2.0f);
		Assert.False(cam.IsMove());
		Near(new Vector3(10, 0, 0), go.transform.position);
		Assert.Equal(90, go.transform.eulerAngles.y, 2);
		Assert.Equal(30, go.GetComponent<Camera>().fieldOfView);
	}

	[Fact]
	public void CameraMoveWaitsThenSwitches()
	{
		Play("camera: move(name=CamB, x=0, y=1, z=-2, rx=0, ry=0, rz=0, vangle=40, speed=2, type=uniform, wait=yes)\n" +
			"camera: switch(name=CamB)\n");
		// The speed=2 move takes longer than 0.3 s, and the switch waits for it.
		PlayerLoop.Run(0.3f);
		Assert.Equal("CamA", Cam());
		PlayerLoop.Run(0.3f);
		Assert.Equal("CamB", Cam());
		Near(new Vector3(0, 1, -2), GameObject.Find("CamB").transform.position);
	}

	[Fact]
	public void CameraMoveAtSpeedZeroIsThereAtOnce()
	{
		Play("camera: move(name=CamB, x=2, y=1, z=-2, rx=0, ry=0, rz=0, vangle=40, speed=0, wait=yes)\n" +
			"camera: switch(name=CamB)\n");
		// At speed 0 the camera arrives in the first frame.
		PlayerLoop.Run(0.1f);
		Assert.Equal("CamB", Cam());
		Near(new Vector3(2, 1, -2), GameObject.Find("CamB").transform.position);
	}

	[Fact]
	public void AutoswitchingFacesTheTalkerAndCaptionFollows()
	{
		Play("camera: autoswitching(switch=on)\n" +
			"character: talk(name=D, text=こんにちは)\n" +
			"camera: autoswitching(switch=off)\n" +
			"character: talk(name=B, text=はい, caption=いいえ)\n");
		eng.setPlayerViewPortRect(0.1f, 0.2f, 0.6f, 0.7f);
		PlayerLoop.Run(0.3f);
		// With autoswitching on, the camera turns to D. Once it is switched off, B's talk leaves
		// CamD in place.
		Assert.Equal("CamD", Cam());
		Assert.Equal("こんにちは", Caption());
		PlayerLoop.Run(8.0f);
		Assert.Equal("CamD", Cam());
		// The caption shows in place of the text.
		Assert.Equal("いいえ", Caption());
		// The subtitle is centred on the viewport at 0.1 + 0.6 / 2 = 0.4, at its bottom edge of
		// 0.2.
		Near(new Vector3(0.4f, 0.2f, 0), GameObject.Find("subtitle").transform.position);
		Assert.Equal(new Rect(0.1f, 0.2f, 0.6f, 0.7f), GameObject.Find("CamF").GetComponent<Camera>().rect);
	}

	[Fact]
	public void NarratorTalkEndsWithItsSpeech()
	{
		Play("narration: setvoice(name=N, voicetype=aq_f1c, speed=100)\n" +
			"narration: talk(name=N, text=こんにちは, wait=yes)\n" +
			"camera: switch(name=CamAF)\n");
		ZNarrator n = GameObject.Find("N").GetComponent<ZNarrator>();
		PlayerLoop.Run(0.2f);
		// The camera switch waits for the speech to end.
		Assert.True(n.IsTalk());
		Assert.Equal("こんにちは", Caption());
		Assert.Equal("CamA", Cam());
		PlayerLoop.Run(5.0f);
		Assert.False(n.IsTalk());
		Assert.Equal("CamAF", Cam());
	}

	[Fact]
	public void SoundPlaysAtItsLevelAndFades()
	{
		Play("sound: level(name=beep, level=-6dB)\n" +
			"sound: play(name=beep, wait=yes)\n" +
			"sound: fade(name=beep, level=0%, speed=0.5, wait=yes)\n" +
			"camera: switch(name=CamAF)\n");
		SoundFolder();
		PlayerLoop.Run(0.25f);
		AudioSource src = GameObject.Find("beep").GetComponent<AudioSource>();
		Assert.True(src.isPlaying);
		// -6dB is 10^(−0.3) ≈ 0.501.
		Assert.Equal(0.501f, src.volume, 2);
		PlayerLoop.Run(0.5f);
		// This is about 0.25 s into the 0.5 s fade.
		Assert.InRange(src.volume, 0.1f, 0.4f);
		Assert.Equal("CamA", Cam());
		PlayerLoop.Run(0.4f);
		Assert.Equal(0, src.volume);
		Assert.Equal("CamAF", Cam());
	}

	[Theory]
	[InlineData("50%", 0.5)]
	[InlineData("-20", 0.1)]
	[InlineData("2.5%", 0.025)]
	public void SoundLevels(string level, float volume)
	{
		PlayerLoop.Reset();
		SoundFolder();
		ZSound s = new GameObject().AddComponent<ZSoundDB>().AddSound("beep", "beep");
		// read alike where the decimal mark is a comma
		Script.InCommaCulture(() => s.Level(level));
		// "-20" without dB is still read as dB, giving 0.1.
		Assert.Equal(volume, GameObject.Find("beep").GetComponent<AudioSource>().volume, 3);
	}

	[Theory]
	[InlineData("beep", true)]
	[InlineData("beep.wav", true)]
	[InlineData("gone", false)]
	[InlineData("gone.wav", false)]
	[InlineData("x.ogg", false)]
	public void SoundFromResourcesOrPathPlaysToItsEnd(string file, bool plays)
	{
		PlayerLoop.Reset();
		SoundFolder();
		ZSound s = new GameObject().AddComponent<ZSoundDB>().AddSound(file, file);
		s.Play();
		// One step lets the load finish. A file that can't be read never plays.
		PlayerLoop.Step();
		Assert.Equal(plays, s.IsPlay());
		PlayerLoop.Run(0.6f);
		// The 0.5 s clip has ended by 0.6 s.
		Assert.False(s.IsPlay());
	}
}
