/*
 * Checks DLLArc.Arc.conv, which turns a thread page into TVML lines. Page builds HTML with a title
 * and one dt/dd pair per post. The tests check the talk texts, captions and speaker letters taken
 * from the posts, and the ERROR result for too few posts. They also check that ZParser reads the
 * output back when quotes and newlines occur.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ArcTests
{
	static string Page(params string[] posts)
	{
		return "<html><head><title>テストスレ</title></head><body><dl>"
			+ string.Concat(posts.Select(p => "<dt>1 ：名無し<dd> " + p + "<br><br>\n")) + "<dt></dl>";
	}

	[Fact]
	public void ConvertsThreadToTalkLines()
	{
		string tvml = new DLLArc.Arc().conv(Page(
			"ゼロ", // the first <dd> is taken as the board title and not read
			"一行目<br>\n二行目",
			"<a href=\"../test/read.cgi/news/1/1\">&gt;&gt;1</a> 返事<br><img src=\"x.png\">画像",
			"<subtitle>字幕</subtitle>字幕つき",
			"三"));
		string[] lines = tvml.Split('\n');

		Assert.Equal("drawing:delete(name=Lcap)", lines[0]);
		Assert.Contains("character: talk(name=F, text=\"テストスレ\", wait=yes)", lines);
		Assert.Contains("<font r='0.7' g='0.0' b='0.0' size='60%'>テストスレ</font>", tvml);

		int start = System.Array.FindIndex(lines, l => l.StartsWith("drawing:move(name=Lcap")) + 1;
		// Every non-empty line after the Lcap move must be a talk by A to F. Group 2 holds the
		// text, and group 3 holds the caption or is empty.
		Match[] talks = lines.Skip(start).Where(l => l != "")
			.Select(l => Regex.Match(l, "^character: talk\\(name=([A-F]), text=\"(.*?)\"(?:, caption=\"(.*)\")?\\)$")).ToArray();
		Assert.All(talks, m => Assert.True(m.Success));
		// A line break splits a post into several talks, and link and image tags are dropped. A
		// subtitle tag becomes the caption of its post's text.
		Assert.Equal(new[] { "一行目", "二行目", "返事", "画像", "字幕つき", "三" }, talks.Select(m => m.Groups[2].Value));
		Assert.Equal(new[] { "", "", "", "", "字幕", "" }, talks.Select(m => m.Groups[3].Value));

		// one speaker a post, never the previous post's speaker; A starts, so the first is another
		string[] who = talks.Select(m => m.Groups[1].Value).ToArray();
		// who[0] and who[1] come from one post, who[2] and who[3] from the next.
		Assert.Equal(who[0], who[1]);
		Assert.Equal(who[2], who[3]);
		Assert.NotEqual("A", who[0]);
		Assert.NotEqual(who[1], who[2]);
		Assert.NotEqual(who[3], who[4]);
		Assert.NotEqual(who[4], who[5]);
	}

	[Fact]
	public void UnderFivePostsIsError()
	{
		// Four posts give ERROR even though the first is not read; five do not.
		Assert.Equal("ERROR", new DLLArc.Arc().conv(Page("1", "2", "3", "4")));
		Assert.NotEqual("ERROR", new DLLArc.Arc().conv(Page("1", "2", "3", "4", "5")));
	}

	[Fact]
	public void QuotesAndLineBreaksStayInTheTextTheParserReads()
	{
		string page = Page("ゼロ", "彼は\"はい\"と言った", "<subtitle>\"字幕\"</subtitle>本文", "三", "四")
			.Replace("テストスレ", "\"新\"\nスレ");
		ZParser parser = new GameObject().AddComponent<ZParser>();
		Doit[] doits = new DLLArc.Arc().conv(page).Split('\n').Select(parser.Parser).Where(d => d != null).ToArray();
		System.Func<Doit, string, string> get = (d, name) => d.parameter.Single(p => p.name == name).cval;

		Doit[] talks = doits.Where(d => d.commandname == "talk").ToArray();
		// The title is spoken six times between "スレタイは" and "です". Straight quotes come back as
		// full-width ＂ and the title's newline is gone, so each talk parses as one line.
		Assert.Equal(new[] { "スレタイは", "＂新＂スレ", "＂新＂スレ", "＂新＂スレ", "＂新＂スレ", "＂新＂スレ", "＂新＂スレ", "です",
			"彼は＂はい＂と言った", "本文", "三", "四" }, talks.Select(d => get(d, "text")));
		Assert.Equal("＂字幕＂", get(talks[9], "caption"));
		Assert.Equal("<font r='0.7' g='0.0' b='0.0' size='60%'>＂新＂スレ</font>", get(doits.Single(d => d.commandname == "settext"), "text"));
	}
}
