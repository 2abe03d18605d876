/*
 * Plays TVML drawing scripts through a ZTvmlengine from Script.Engine, then reads the GUITexture
 * and GUIText components that the static ZTvmlengine.drawingdb holds. Positions are in pixels of
 * the 1280 x 720 screen. The constructor also clears the error log, because state is shared and
 * tests run one at a time. Play returns a count that the timing tests bound as frames at 60 per
 * second.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Color = UnityEngine.Color;

// drawing commands of TVML scripts played by ZTvmlengine on the stand-in scene (1280 x 720)
public class DrawingTests
{
	private readonly ZTvmlengine engine;
	/// <summary>
	/// The base is 40% of 1280 by 20% of 720, so 512 x 144. Its centre lies 256 pixels left of and
	/// 72 above the screen centre, at (384, 432).
	/// </summary>
	private const string Box = "drawing:openbase(name=box, x=-20%, y=10%, width=40%, height=20%, color=#FF0000)\n";

	public DrawingTests()
	{
		engine = Script.Engine();
		TError.ResetError();
	}

	private int Play(string script)
	{
		return Script.Play(engine, script);
	}

	private static GUITexture Inset(string name)
	{
		return ZTvmlengine.drawingdb.Search(name).DrawingInstance.GetComponent<GUITexture>();
	}

	private static GUIText Text(string name)
	{
		return ZTvmlengine.drawingdb.Search(name).DrawingText.GetComponent<GUIText>();
	}

	[Fact]
	public void BaseWithTextShowsAndHides()
	{
		Play(Box +
			"drawing:settext(name=txt, parent=box, x=0%, y=0%, width=100%, height=50%, basecolor=#0000FF, halftone=50%, " +
			"text=\"<font size='50%' color='#00FF00'><border color='#000000' width='2'>Hello</border></font>\")\n" +
			"drawing:display(name=box, switch=on)");
		Assert.Equal(new Rect(128, 360, 512, 144), Inset("box").pixelInset);
		Assert.Equal(Color.red, Inset("box").color);
		// A child's percentages are taken of its parent. A 512 x 72 box centred on (384, 432)
		// gives (128, 396).
		Assert.Equal(new Rect(128, 396, 512, 72), Inset("txt").pixelInset);
		GUIText t = Text("txt");
		Assert.Equal("Hello", t.text);
		Assert.Equal(31, t.fontSize);
		Assert.Equal(Color.green, t.material.color);
		ArrayList border = ZTvmlengine.drawingdb.Search("txt").BorderObjects;
		Assert.Equal(16, border.Count);
		GUIText b = ((GameObject)border[15]).GetComponent<GUIText>();
		Assert.True(b.text == "Hello" && b.fontSize == 31 && b.color == Color.black && b.enabled);
		Assert.True(Inset("box").enabled && Inset("txt").enabled && t.enabled);
		Play("drawing:display(name=box, switch=off)");
		Assert.False(Inset("box").enabled || Inset("txt").enabled || t.enabled || b.enabled);
		Play("drawing:settext(name=br, text=\"<br>A<br>B\")");
		// Each <br> becomes a newline in the GUIText text.
		Assert.Equal("\nA\nB", Text("br").text);
	}

	// x, y, width and height in % of the screen (a plain number too); refmode says which point of the box they give
	[Theory]
	[InlineData("x=0%, y=0%, width=%, height=10%", 0, 324, 1280, 72)]
	[InlineData("x=0%, y=0%, width=, height=10%", 640, 324, 0, 72)]
	[InlineData("x=-50%, y=50%, width=10, height=10, refmode=topleft", 0, 648, 128, 72)]
	[InlineData("x=50%, y=-50%, width=10%, height=10%, refmode=bottomright", 1152, 0, 128, 72)]
	public void OpenbasePlacesByRefmode(string args, float x, float y, float w, float h)
	{
		// Without refmode, x and y place the centre, as in the first row: 72 high around 360 gives
		// y 324. "%" alone gives the full width, and an empty width gives zero. With topleft,
		// x=-50% and y=50% put the corner at (0, 720), so a 128 x 72 box starts at 648.
		Play("drawing:openbase(name=box, color=#FF0000, " + args + ")");
		Assert.Equal(new Rect(x, y, w, h), Inset("box").pixelInset);
	}

	// halftone is the base's alpha; a colour that is not hex is none
	[Theory]
	[InlineData("#00FF00", 0, 1, 0, 0.25f)]
	[InlineData("transparent", 0, 0, 0, 0)]
	[InlineData("red", 0, 0, 0, 0.01f)]
	public void SettextBaseColourWithHalftone(string basecolor, float r, float g, float b, float a)
	{
		Play("drawing:settext(name=txt, x=0%, y=0%, width=10%, height=10%, halftone=25%, basecolor=" + basecolor + ", text=Hi)");
		// A hex colour keeps its channels with the halftone, 0.25, as alpha. "transparent" gives
		// all zero. A name such as red gives black with alpha 0.01.
		Assert.Equal(new Color(r, g, b, a), Inset("txt").color);
	}

	// 60 letters of size 20 in a box of 256 x 72
	[Theory]
	[InlineData("fit", 4, 1)]
	[InlineData("flowreturn", 20, 5)]
	[InlineData("fitreturn", 11, 5)]
	public void OvertextKeepsTheTextInItsBox(string overtext, int size, int lines)
	{
		Play("drawing:openbase(name=box, x=0%, y=0%, width=20%, height=10%, color=#FF0000)\n" +
			"drawing:settext(name=txt, parent=box, x=0%, y=0%, width=100%, height=100%, overtext=" + overtext +
			", text=\"<font size='20'>" + new string('A', 60) + "</font>\")");
		GUIText t = Text("txt");
		// GUIText.GetScreenRect here gives each character a cell fontSize wide. Under fit, one
		// line of 60 cells must fit 256 pixels: size 4 gives 240, and 5 would give 300. Under
		// flowreturn, size 20 stays and 12 letters (240 pixels) make a line, so 60 letters take 5
		// lines.
		Assert.Equal(size, t.fontSize);
		Assert.Equal(lines, t.text.Split('\n').Length);
		Assert.Equal(60, t.text.Replace("\n", "").Length);
		Assert.True(t.GetScreenRect().width <= 256);
	}

	// an empty text to fit; lines in a box lower than the padding
	[Theory]
	[InlineData("fit", "10%", "")]
	[InlineData("fitreturn", "2%", "AAAAAAAAAAAAAAAAAAAAAAAAA")]
	public void OvertextEnds(string overtext, string height, string text)
	{
		// The script runs on a task with a 10 s limit, so a fitting loop that never ends fails the
		// test instead of hanging it. A box 2% high is about 14 pixels.
		Assert.True(Task.Run(() => Play("drawing:settext(name=txt, x=0%, y=0%, width=20%, height=" + height +
			", overtext=" + overtext + ", text=\"<font size='20'>" + text + "</font>\")")).Wait(10000));
		Assert.InRange(Text("txt").fontSize, 1, 20);
	}

	[Fact]
	public void ImagesTakeTheirAspectAndAMissingOneIsLogged()
	{
		string png = Path.Combine(Path.GetTempPath(), "drawingtests.png");
		using (Bitmap bmp = new Bitmap(40, 20)) bmp.Save(png, ImageFormat.Png);
		Play("drawing:setimage(name=img, filename=" + png + ", x=0%, y=0%, width=40%, height=40%, aspect=fit)\n" +
			"drawing:setimage(name=res, filename=Draw/clear, x=0%, y=0%, width=40%, height=40%, aspect=fit)\n" +
			"drawing:setimage(name=bad, filename=/nonexistent/missing.png, x=0%, y=0%, width=40%, height=40%)\n" +
			Box);
		// The 40 x 20 image fits a 512 x 288 box as 512 x 256, centred at (640, 360): 384 and 232.
		// The Resources image comes out square, 288 x 288 at (496, 216).
		Assert.Equal(new Rect(384, 232, 512, 256), Inset("img").pixelInset);
		Assert.Equal(40, Inset("img").texture.width);
		Assert.Equal(new Rect(496, 216, 288, 288), Inset("res").pixelInset);
		Assert.Contains("missing.png", TError.GetError());
		// The missing file is logged, and the commands after it still run.
		Assert.NotNull(ZTvmlengine.drawingdb.Search("box"));
	}

	// the box's centre goes from 384 to 896
	[Fact]
	public void MoveHoldsTheScriptAndStopEndsIt()
	{
		int frames = Play(Box + "drawing:move(name=box, x=20%, y=10%, speed=1, wait=yes)\ndrawing:display(name=box, switch=on)");
		Assert.InRange(frames, 60, 70);
		Assert.InRange(Inset("box").pixelInset.center.x, 896, 905);
		// The return trip of 512 pixels takes 2 s. After 1 s the centre is roughly midway, then
		// stop freezes it for the next second.
		Play("drawing:move(name=box, x=-20%, y=10%, speed=2, wait=no)");
		PlayerLoop.Run(1.0f);
		Play("drawing:stop(name=box)");
		float x = Inset("box").pixelInset.center.x;
		PlayerLoop.Run(1.0f);
		Assert.Equal(x, Inset("box").pixelInset.center.x);
		Assert.InRange(x, 500, 780);
	}

	[Fact]
	public void FadeReachesItsTransparencyAndDeleteTakesTheChildren()
	{
		Play(Box + "drawing:settext(name=txt, parent=box, x=0%, y=0%, width=100%, height=50%, basecolor=#0000FF, halftone=50%, text=Hi)\n" +
			"drawing:fade(name=box, transparent=50%, speed=0.8, wait=no)");
		PlayerLoop.Run(0.4f);
		// Alpha goes from 1 to 0.5 over 0.8 s, so after 0.4 s it is near 0.75.
		Assert.InRange(Text("txt").material.color.a, 0.6f, 0.9f);
		PlayerLoop.Run(1.0f);
		Assert.Equal(0.5f, Text("txt").material.color.a);
		GameObject box = ZTvmlengine.drawingdb.Search("box").DrawingInstance;
		GameObject text = ZTvmlengine.drawingdb.Search("txt").DrawingText;
		Play("drawing:delete(name=box)");
		Assert.Null(ZTvmlengine.drawingdb.Search("box"));
		Assert.Null(ZTvmlengine.drawingdb.Search("txt"));
		// The == null check on the held GameObjects is how their destruction is detected.
		Assert.True(box == null && text == null);
	}

	// a base's fade ends with its children's; a fade to the alpha it has ends at once
	[Fact]
	public void FadeAndWaitFadeHoldTheScript()
	{
		Play(Box + "drawing:settext(name=txt, parent=box, text=Hi)");
		// Both fades hold the script. The box's fade takes 1.6 s, about 96 frames, and the text's
		// fade to the alpha it already has ends at once.
		Assert.InRange(Play("drawing:fade(name=box, transparent=50%, speed=1.6)\ndrawing:fade(name=txt, transparent=50%)"), 96, 120);
		Assert.Equal(0.5f, Text("txt").material.color.a);
		Assert.InRange(Play("drawing:fade(name=box, transparent=100%, speed=1.6, wait=no)\ndrawing:wait_fade(name=box)"), 96, 120);
		Assert.Equal(1.0f, Text("txt").material.color.a);
	}

	// t2 made again and t1 deleted: t2 moves once with the box and hides with it, and stays on the box made again
	[Fact]
	public void DeleteInsideABaseLeavesTheOthers()
	{
		Play(Box + "drawing:settext(name=t1, parent=box, text=A)\ndrawing:settext(name=t2, parent=box, text=B)\n" +
			"drawing:settext(name=t2, parent=box, text=B)\ndrawing:display(name=box, switch=on)\ndrawing:delete(name=t1)\n" +
			"drawing:move(name=box, x=20%, y=10%, speed=1)\ndrawing:display(name=box, switch=off)");
		Assert.Equal(Inset("box").pixelInset, Inset("t2").pixelInset);
		Assert.False(Inset("t2").enabled || Text("t2").enabled);
		Play(Box + "drawing:settext(name=t3, height=1%, text=C)\ndrawing:settext(name=t3, height=1%, text=C)");
		// Resetting the viewport places the drawings again. t2 must still match the base made by
		// the second Box.
		engine.setPlayerViewPortRect(0, 0, 1, 1);
		Assert.Equal(Inset("box").pixelInset, Inset("t2").pixelInset);
		Assert.True(ZTvmlengine.drawingdb.Search("t3").DrawingInstance != null);
	}

	[Fact]
	public void MoveAlongOneAxisKeepsTheOther()
	{
		Play(Box + "drawing:move(name=box, y=-20%)");
		// x is omitted, so the centre stays at 384. y=-20% moves it to 360 - 144 = 216.
		Assert.Equal(384, Inset("box").pixelInset.center.x);
		Assert.InRange(Inset("box").pixelInset.center.y, 208, 216);
		// -19.97% is 255.6 pixels left of centre, or 384.4, and the centre must still read 384.
		Play("drawing:move(name=box, x=-19.97%)");
		Assert.Equal(384, Inset("box").pixelInset.center.x);
	}

	[Fact]
	public void MovieTextureFromResources()
	{
		TLoadTextures loader = new GameObject("movie").AddComponent<TLoadTextures>();
		loader.SetPath("Movies/clip", TFILE_TYPE.ANOTHER);
		// A name with no file path is loaded within one frame.
		loader.StartCoroutine(loader.LoadMovieTexture());
		PlayerLoop.Step();
		Assert.NotNull(loader.GetMovieTexture());
	}

	[Fact]
	public void MovieTextureFromAFileOrAnError()
	{
		TLoadTextures loader = new GameObject("movie").AddComponent<TLoadTextures>();
		loader.SetPath("/nonexistent/missing.mp4", TFILE_TYPE.ANOTHER);
		loader.StartCoroutine(loader.LoadMovieTexture());
		PlayerLoop.Step();
		// A missing file gives error code 1 and a logged message.
		Assert.Equal(1, loader.CheckMovietextureloaderror());
		Assert.Contains("missing.mp4", TError.GetError());
		string mov = Path.Combine(Path.GetTempPath(), "drawingtests.mp4");
		// Three bytes are enough here, since this MovieTexture only keeps the file's bytes.
		File.WriteAllBytes(mov, new byte[] { 1, 2, 3 });
		loader.SetPath(mov, TFILE_TYPE.ANOTHER);
		loader.StartCoroutine(loader.LoadMovieTexture());
		PlayerLoop.Step();
		Assert.NotNull(loader.GetMovieTexture());
	}
}
