using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Xunit;

// the example's scene, its engine playing TVML scripts frame by frame
public static class Script
{
	// a new scene after its first frame
	public static ZTvmlengine Engine()
	{
		GameObject go = Scene.Build();
		// one frame so the scene has run its first update before the engine is handed out
		PlayerLoop.Step();
		return go.GetComponent<ZTvmlengine>();
	}

	// plays the script (null: what plays) to its end; watch runs after each frame; the frames it took
	public static int Play(ZTvmlengine engine, string script, Action watch = null)
	{
		if (script != null) {
			engine.playScript(script);
		}
		int frames = 0;
		// 1200 frames bound a script that never ends, so the assert below fails instead of the
		// test hanging
		while (engine.getStatusPlay() && frames < 1200) {
			PlayerLoop.Step();
			frames++;
			if (watch != null) watch();
		}
		Assert.False(engine.getStatusPlay());
		return frames;
	}

	// runs the action where the decimal mark is a comma
	public static void InCommaCulture(Action action)
	{
		// kept to be put back in the finally, even when the action throws, so later tests run in
		// the thread's own culture
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		try {
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			action();
		} finally {
			Thread.CurrentThread.CurrentCulture = culture;
		}
	}
}
