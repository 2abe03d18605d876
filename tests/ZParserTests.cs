/*
 * Checks that ZParser turns one script line into a Doit holding an event name, a command name and
 * named parameters, or into null for blank, comment or malformed lines. Parse builds a fresh
 * GameObject and ZParser for every line, and Get looks up one parameter by name. One test runs the
 * script produced by DLLArc.Arc().conv over a small page through the parser. Another scans
 * ZTvmlengine.cs, from trigger() onward, and checks that each command it tests for parses and
 * carries every parameter it reads.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ZParserTests
{
	static Doit Parse(string line)
	{
		return new GameObject().AddComponent<ZParser>().Parser(line);
	}

	static Parameter Get(Doit d, string name)
	{
		// Single throws when the name is missing or appears twice, so each lookup also asserts
		// that the name is unique.
		return d.parameter.Single(p => p.name == name);
	}

	[Fact]
	public void ParsesArcScript()
	{
		// The page has a title and six dd entries; the second holds '=' and parentheses, so the
		// test shows that quoted text keeps the parser's own syntax characters.
		string page = "<title>スレ</title>" + string.Concat(new[] { "0", "はい、そう=だ(笑)", "二", "三", "四", "五" }.Select(p => "<dd>" + p + "<br><dt>"));
		string[] lines = new DLLArc.Arc().conv(page).Split('\n');
		Doit[] doits = lines.Select(Parse).ToArray();
		for (int i = 0; i < lines.Length; i++) {
			// A null result must match exactly the lines that are empty or start with //; every
			// other line must parse.
			Assert.True((doits[i] == null) == (lines[i] == "" || lines[i].StartsWith("//")), lines[i]);
		}

		Doit text = doits.Single(d => d != null && d.commandname == "settext");
		Assert.Equal("<font r='0.7' g='0.0' b='0.0' size='60%'>スレ</font>", Get(text, "text").cval);
		Assert.Equal("#ffff00", Get(text, "basecolor").cval);
		Assert.Equal(E_PARSER_PARAMETER_IS.NUMBER, Get(text, "basecolor").pis);
		Assert.Equal(80f, Get(text, "halftone").fval);
		// x is not written in the line, so it takes its default "0%" and is marked EPPI_DEFAULT,
		// while basecolor, which is written, is NUMBER.
		Assert.Equal("0%", Get(text, "x").cval);
		Assert.Equal(E_PARSER_PARAMETER_IS.EPPI_DEFAULT, Get(text, "x").pis);

		Doit bas = doits.Single(d => d != null && d.commandname == "openbase");
		Assert.Equal("-73%", Get(bas, "x").cval);
		// A percent value keeps its text in cval and its number in fval, so "-73%" gives -73.
		Assert.Equal(-73f, Get(bas, "x").fval);
		Assert.Equal(100f, Get(bas, "layer").fval);

		Doit move = doits.Single(d => d != null && d.eventname == "drawing" && d.commandname == "move");
		Assert.Equal(0.5f, Get(move, "speed").fval);
		Assert.True(move.wait);

		Doit wait = doits.First(d => d != null && d.commandname == "wait");
		Assert.Equal("direct", wait.eventname);
		Assert.Equal(1f, Get(wait, "time").fval);

		Doit[] talks = doits.Where(d => d != null && d.commandname == "talk").ToArray();
		Assert.Contains(talks, d => Get(d, "text").cval == "はい、そう=だ(笑)" && d.wait);
		Assert.Contains(talks, d => Get(d, "text").cval == "スレ" && !d.wait && Get(d, "name").cval == "A");
		Assert.All(talks, d => Assert.Equal(E_PARSER_PARAMETER_IS.EPPI_DEFAULT, Get(d, "caption").pis));
		Assert.All(talks, d => Assert.Equal("", Get(d, "caption").cval));
	}

	/// <summary>
	/// Each case inspects one parameter: an omitted adjlevel takes default 1, "-6dB" yields the
	/// number -6, spaces around punctuation are accepted, a talk without wait= still waits, and ry,
	/// which is absent and has no default, is EPPI_OMITTED with a null cval.
	/// </summary>
	[Theory]
	[InlineData("character: setvoice(name=B, voicetype=\"aq_rb2\", speed=85)", "character", "setvoice", "speed", "85", 85f, E_PARSER_PARAMETER_IS.NUMBER, false)]
	[InlineData("character: setvoice(name=B, voicetype=\"aq_rb2\", speed=85)", "character", "setvoice", "adjlevel", "1", 1f, E_PARSER_PARAMETER_IS.EPPI_DEFAULT, false)]
	[InlineData("character: gesture(name=A, switch=on, type=stress+arm, degree=1)", "character", "gesture", "type", "stress+arm", 0f, E_PARSER_PARAMETER_IS.EPPI_SPECIFIED, false)]
	[InlineData("camera:autoswitching(switch=off)\r", "camera", "autoswitching", "switch", "off", 0f, E_PARSER_PARAMETER_IS.EPPI_SPECIFIED, false)]
	[InlineData("character:talk(name=A, caption=\"その場合、詳しくは？\", text=\"その場合\")", "character", "talk", "caption", "その場合、詳しくは？", 0f, E_PARSER_PARAMETER_IS.EPPI_SPECIFIED, true)]
	[InlineData("sound: fade(name=bgm, level=-6dB)", "sound", "fade", "level", "-6dB", -6f, E_PARSER_PARAMETER_IS.NUMBER, false)]
	[InlineData("narration : talk ( name = N , text = hi , wait = yes )", "narration", "talk", "text", "hi", 0f, E_PARSER_PARAMETER_IS.EPPI_SPECIFIED, true)]
	[InlineData("character: definepose(name=A, pose=p, joint=Head, rx=30)", "character", "definepose", "ry", null, 0f, E_PARSER_PARAMETER_IS.EPPI_OMITTED, false)]
	[InlineData("drawing: openbase(name=b, color=transparent)", "drawing", "openbase", "color", "transparent", 0f, E_PARSER_PARAMETER_IS.EPPI_SPECIFIED, false)]
	public void ParsesLine(string line, string ev, string cmd, string name, string cval, float fval, E_PARSER_PARAMETER_IS pis, bool wait)
	{
		Doit d = Parse(line);
		Assert.Equal(ev, d.eventname);
		Assert.Equal(cmd, d.commandname);
		Parameter p = Get(d, name);
		Assert.Equal(cval, p.cval);
		Assert.Equal(fval, p.fval);
		Assert.Equal(pis, p.pis);
		Assert.Equal(wait, d.wait);
	}

	/// <summary>
	/// The cases are a missing colon, an unknown command and an unterminated quote.
	/// </summary>
	[Theory]
	[InlineData("character talk(name=A)")]
	[InlineData("character: dance(name=A)")]
	[InlineData("character: talk(name=A, text=\"broken)")]
	public void GivesNull(string line)
	{
		Assert.Null(Parse(line));
	}

	// every command that ZTvmlengine.trigger() runs parses and carries each parameter it reads
	[Fact]
	public void CarriesWhatTriggerReads()
	{
		Scene.Build();
		string src = File.ReadAllText(Path.Combine(Application.dataPath, "ZTvmlengine.cs"));
		string ev = null;
		Doit d = null;
		// Group 1 captures an event check, group 2 a command check and group 3 a getParameter
		// name; matches come in source order, so each command pairs with the latest event and each
		// parameter with the latest command.
		foreach (Match m in Regex.Matches(src.Substring(src.IndexOf("void trigger")), "eventname == \"(\\w+)\"|commandname == \"(\\w+)\"|getParameter ?\\(doit, \"(\\w+)\""))
		{
			if (m.Groups[1].Success) {
				ev = m.Groups[1].Value;
				// Clearing d keeps parameter reads that come after a new event check, but before
				// its command check, from being tested against the previous command.
				d = null;
			} else if (m.Groups[2].Success) {
				// With empty parentheses, the defaults alone must supply every parameter that
				// trigger reads.
				d = Parse(ev + ": " + m.Groups[2].Value + "()");
				Assert.True(d != null, ev + ":" + m.Groups[2].Value);
				// Outside direct events, name must be the first parameter.
				Assert.True(ev == "direct" || d.parameter[0].name == "name");
			} else if (d != null) {
				Assert.True(d.parameter.Any(p => p.name == m.Groups[3].Value), d.commandname + " " + m.Groups[3].Value);
			}
		}
	}
}
