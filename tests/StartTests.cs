/*
 * Runs the thread reader and the demo scene end to end through Program. Text commands drive the
 * input, Program.Show gives the screen as text, and frames advance with PlayerLoop.Step. A
 * loopback listener serves three generated thread pages and is set as http_proxy, so the tested
 * code's web requests are answered locally. Each test gets a fresh instance: its constructor sets
 * the proxy and sets aside any saved settings file, and its Dispose puts both back.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// 2chconv and the demo scene as a user runs them: the example's scene and input lines, the board
// server on a loopback port as the http proxy.
public class StartTests : IDisposable
{
	/// <summary>
	/// These static fields initialize in declared order. dir is written before Serve starts the
	/// thread that reads it, and oldproxy is read before any test constructor changes the variable.
	/// </summary>
	private static readonly string dir = Threads();
	private static readonly string proxy = Serve();
	private static readonly string oldproxy = Environment.GetEnvironmentVariable("http_proxy");
	private readonly string settings = Path.GetTempPath() + "\\2chconvSettings.log";
	private readonly byte[] kept;

	public StartTests()
	{
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		// Saving the bytes and then deleting the file lets each test start from default volume and
		// speed. The user's own settings file is written back in Dispose.
		kept = File.Exists(settings) ? File.ReadAllBytes(settings) : null;
		File.Delete(settings);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("http_proxy", oldproxy);
		if (kept != null) File.WriteAllBytes(settings, kept);
		else File.Delete(settings);
	}

	// thread pages: the board lists 1 (60 posts), 2 (4 posts), 3 (55 posts); the first post is the thread's own
	private static string Threads()
	{
		string d = Path.Combine(Path.GetTempPath(), "bbsthreads");
		Directory.CreateDirectory(d);
		File.WriteAllText(Path.Combine(d, "1.html"), Page("スレ一", 60, "いちばん"));
		File.WriteAllText(Path.Combine(d, "2.html"), Page("スレ二", 4, "にばん"));
		File.WriteAllText(Path.Combine(d, "3.html"), Page("スレ三", 55, "あいうえおかきくけこ", "かきくけこあいうえお", "さしすせそたちつてと", "おわり"));
		return d;
	}

	/// <summary>
	/// Post i (counting from 0) carries texts[i - 1] when 1 ≤ i ≤ texts.Length, and nothing
	/// otherwise. For thread 3, posts 2 to 5 hold the four texts, while post 1 and posts 6 to 55
	/// are empty.
	/// </summary>
	private static string Page(string title, int posts, params string[] texts)
	{
		StringBuilder s = new StringBuilder("<html><head><title>" + title + "</title></head><body><dl>\n");
		for (int i = 0; i < posts; i++) {
			s.Append("<dt>" + (i + 1) + " ：名無し<dd> " + (i > 0 && i <= texts.Length ? texts[i - 1] : "") + " <br><br>\n");
		}
		return s + "</dl></body></html>";
	}

	private static string Serve()
	{
		// Port 0 lets the system pick a free port. Starting the listener here binds that port, so
		// it can be read from LocalEndpoint before the thread runs. The background thread does not
		// keep the test process alive.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		new Thread(() => BbsServer.Serve(listener, dir)) { IsBackground = true }.Start();
		return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	// input lines, then frames until the screen shows the text; the frames it took, or -1
	private static int Until(string text, params string[] lines)
	{
		// The lines are applied before the first look at the screen, so a result of 0 means the
		// text showed without any frame. The loop gives up after 60 * 40 = 2400 steps.
		foreach (string line in lines) Program.Do(line);
		for (int frames = 0; frames < 60 * 40; frames++) {
			if (Program.Show().Contains(text)) return frames;
			PlayerLoop.Step();
		}
		return -1;
	}

	private static string Opened(params string[] lines)
	{
		// Console.Out is swapped during the lines, so the OpenURL output that the buttons print
		// can be searched.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		foreach (string line in lines) Program.Do(line);
		Console.SetOut(console);
		return output.ToString();
	}

	private static ZTvmlengine Start2chconv()
	{
		ZTvmlengine engine = Program.Start(null).GetComponent<ZTvmlengine>();
		// The tests expect thread 3's first text to be spoken first after start.
		Assert.True(Until("caption あいうえおかきくけこ") >= 0);
		return engine;
	}

	[Fact]
	public void StartReadsTheFirstLongThreadAfterTheIntroAndThenTheNext()
	{
		Program.Start(null);
		Assert.True(Until("caption スレタイは") >= 0);
		Assert.True(Until("caption あいうえおかきくけこ") >= 0);
		Assert.Contains("talking", Program.Show());
		Assert.True(Until("caption いちばん") >= 0);
	}

	[Fact]
	public void GetThreadFetchesAndPlaysTheNextOne()
	{
		Start2chconv();
		Program.Do("click Pause");
		Assert.InRange(Until("caption スレタイは", "click スレッドをゲット"), 0, 150);
		Assert.True(Until("caption いちばん") >= 0);
	}

	[Theory]
	[InlineData("1.html", "いちばん")]
	[InlineData("http://hayabusa3.2ch.sc/test/read.cgi/news/1/", "いちばん")]
	[InlineData("none.html", "ファイルが無いみたいです")]
	[InlineData("2.html", "スレッドのHTML解析に失敗している可能性が大です")]
	[InlineData("http://127.0.0.1:1/", "WWWがなんかエラーですね")]
	public void FieldAndEnterPlayAThreadOrSpeakTheError(string input, string caption)
	{
		Start2chconv();
		// Clearing the proxy sends this one request straight to port 1 on loopback, where the
		// error caption is expected; Dispose restores the variable. The other http inputs go
		// through the proxy and are answered from the local pages.
		if (input == "http://127.0.0.1:1/") Environment.SetEnvironmentVariable("http_proxy", null);
		if (!input.StartsWith("http")) input = Path.Combine(dir, input);
		Assert.True(Until("caption " + caption, "type " + input, "key Return") >= 0);
	}

	[Fact]
	public void PauseHoldsTheLineAndPlayGoesOn()
	{
		ZTvmlengine engine = Start2chconv();
		for (int i = 0; i < 2; i++) {
			Program.Do("click Pause");
			int line = engine.getLinenumber();
			// An unchanged line number across the run shows that pause holds the script itself,
			// not only the speech.
			Program.Do("run 3");
			Assert.Equal(line, engine.getLinenumber());
			Program.Do("click Play");
		}
		Assert.InRange(Until("caption かきくけこあいうえお", "click FF"), 0, 10);
		Assert.Single(Program.Show().Split('\n'), l => l.Contains("talking"));
	}

	[Fact]
	public void FFAndRightArrowSkipALine()
	{
		Start2chconv();
		Assert.InRange(Until("caption かきくけこあいうえお", "click FF"), 0, 10);
		Assert.InRange(Until("caption さしすせそたちつてと", "key RightArrow"), 0, 10);
	}

	[Fact]
	public void SpeedSliderMakesTalkFasterOrSlower()
	{
		Start2chconv();
		// The line showing when the slider moves to 1 was started at -1. So slow counts that whole
		// line at the low speed, fast counts the next line at the high speed, and fast must stay
		// under two thirds of slow.
		Until("caption かきくけこあいうえお", "slider 1 -1");
		int slow = Until("caption さしすせそたちつてと", "slider 1 1");
		int fast = Until("caption おわり");
		Assert.True(fast > 0 && fast * 3 < slow * 2, fast + " " + slow);
	}

	[Fact]
	public void VolumeSliderSetsTheListenerVolume()
	{
		Program.Start(null);
		Program.Do("slider 2 0.5");
		// In the reader, slider 2 acts squared: 0.5 gives 0.25, just as 0.3 gives 0.09 after the
		// restart below.
		Assert.Equal(0.25f, AudioListener.volume, 3);
	}

	[Fact]
	public void ButtonsOpenTheThreadAndTheHelp()
	{
		Start2chconv();
		Assert.Contains("OpenURL: http://hayabusa3.2ch.sc/test/read.cgi/news/3/", Opened("click スレッドをブラウザで見る"));
		Assert.Contains("OpenURL: http://quavaren.example/2chconv", Opened("click ？"));
	}

	[Fact]
	public void VolumeAndSpeedAreKeptAcrossARestart()
	{
		Program.Start(null);
		Program.Do("slider 1 0.5");
		Program.Do("slider 2 0.3");
		// Quit writes the settings file, and the second Start reads it. The short run then lets
		// the restored volume take effect.
		PlayerLoop.Quit();
		Assert.Contains("<Speed>0.5</Speed>", File.ReadAllText(settings));
		Program.Start(null);
		Program.Do("run 0.1");
		Assert.Equal(0.09f, AudioListener.volume, 3);
	}

	[Fact]
	public void DemoPlaysStopsAndSetsTheVolume()
	{
		ZTvmlengine engine = Program.Start("camera: switch(name=CamA)\ncharacter: talk(name=A, text=\"こんにちは\")\n").GetComponent<ZTvmlengine>();
		Assert.True(Until("caption こんにちは", "click Play") >= 0);
		string screen = Program.Show();
		Assert.Contains("camera CamA", screen);
		Assert.Contains("actor A at -1.25 0.00 0.00 heading 180 talking", screen);
		Program.Do("click Stop");
		Assert.False(engine.getStatusPlay());
		// In the demo scene, slider 1 sets the volume directly, so 0.3 gives 0.3.
		Program.Do("slider 1 0.3");
		Assert.Equal(0.3f, AudioListener.volume, 3);
	}

	[Fact]
	public void DragMovesAnActorOnTheFloorAndTheWheelTurnsIt()
	{
		Program.Start("");
		Program.Do("run 0.1");
		Program.Do("drag A 900 200 0.9");
		// Starting from heading 180, the wheel is expected to leave A at 225. The pattern pins y
		// at 0 and lets x and z vary.
		Assert.Matches(@"actor A at [1-9]\.\d\d 0\.00 -?\d\.\d\d heading 225\n", Program.Show());
	}
}
