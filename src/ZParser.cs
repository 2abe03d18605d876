/*
 * Turns one TVML script line into a Doit. The line regex splits it into event, command and
 * argument list, and the event:command key picks a parameter spec from table. Every parameter in
 * the spec becomes an entry in the Doit, in spec order, holding its default, the value the script
 * gives, or nothing. setValue also reads numbers and colours for typed parameters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

// TVML parser: a script line "event: command(name=value, ...)" to a Doit
public class ZParser : MonoBehaviour
{
	private const string XYZ = "x:n=0 y:n=0 z:n=0 rx:n=0 ry:n=0 rz:n=0 ";
	private const string VOICE = "voicetype= speed:n=100 adjlevel:n=1 adjlpf:n=0.85";

	// parameters of each command: name[:type][=default], no default: omitted
	// type: n number, p percent, s second, d decibel, h hex colour, none: string
	// all but direct's take name first; wait is the command's wait=yes|no
	private static Dictionary<string, string> table = new Dictionary<string, string> {
		{ "character:talk", "text= caption= wait=yes" },
		{ "character:position", XYZ + "scale:n=1 posture=" },
		{ "character:setvoice", VOICE },
		{ "character:visible", "switch=on" },
		{ "character:gesture", "switch=on type= speed:n=1 degree:n=1" },
		{ "character:walk", "x:n=0 z:n=0 step:n=0 speed:n=1 stride:n=0.2 raise:n=0.0405 updown:n=0 bodyswing:n=0 headswing:n=0 armswing:n=0 waistlevel:n=0.19 wait=yes" },
		{ "character:step", "x:n=0 z:n=0 speed:n=1 raise:n=0.0405 type= updown:n=0 bodyswing:n=0 headswing:n=0 armswing:n=0 waistlevel:n=0.19 wait=yes" },
		{ "character:stop", "wait=yes" },
		{ "character:sit", "speed:n=1 hiplevel:n=0.082 hipposition:n=-0.072 wait=yes" },
		{ "character:stand", "speed:n=1 wait=yes" },
		{ "character:turn", "d:n=0 speed:n=1 type= mode= wait=yes" },
		{ "character:bow", "speed:n=1 level:n=30 type= wait=yes" },
		{ "character:look", "target= speed:n=1 type= track= wait=yes" },
		{ "character:gaze", "rx:n=0 ry:n=0 rz:n=0 speed:n=1 type= mode= wait=yes" },
		{ "character:jump", "x:n=0 y:n=0 z:n=0 d:n=0 height:n=0 speed:n=1 spin:n=0 mode= wait=yes" },
		{ "character:shake", "switch=on degree:n=1" },
		{ "character:openmouth", "switch=on degree:n=1 speed:n=1 wait=yes" },
		{ "character:swing", "switch=on speed:n=1 degree:n=1 type=" },
		{ "character:tumble", "rx:n=0 rz:n=0 speed:n=1 wait=yes" },
		{ "character:pose", "pose= speed:n=1 type= wait=yes" },
		{ "character:definepose", "pose= joint= rx:n ry:n rz:n mx:n my:n mz:n relative=off" },
		{ "character:sequencepose", "sequencepose= speed:n=1 wait=yes" },
		{ "character:definesequencepose", "sequencepose= pose= speed:n=1 type=" },
		{ "character:openmocap", "motion= filename=" },
		{ "character:mocap", "motion= preresettime:s=0 resettime:s=0 stopmode= yscale:n=1 xzscale:n=1 speed:n=1 repeat:n=1 from:n=0 to:n=-1 ydiff=off jointignored= wait=yes" },
		{ "character:autogesture", "switch=on type=" },
		{ "narration:talk", "text= caption= wait=yes" },
		{ "narration:setvoice", VOICE },
		{ "camera:switch", "" },
		{ "camera:position", XYZ + "vangle:n=60" },
		{ "camera:move", XYZ + "vangle:n=60 speed:n=1 type= wait=yes" },
		{ "camera:autoswitching", "switch=on" },
		{ "drawing:openbase", "x:p=0% y:p=0% refmode= height:p=100% width:p=100% layer:n=0 color:h=transparent" },
		{ "drawing:settext", "text= parent= x:p=0% y:p=0% refmode= height:p=100% width:p=100% align= overtext= language= basecolor:h=transparent halftone:p=100%" },
		{ "drawing:setimage", "filename= parent= x:p=0% y:p=0% refmode= height:p=100% width:p=100% align= aspect=free" },
		{ "drawing:display", "switch=on" },
		{ "drawing:move", "x:p= y:p= speed:s=1 wait=yes" },
		{ "drawing:wait_move", "" },
		{ "drawing:stop", "" },
		{ "drawing:fade", "transparent:p=0% speed:s=1 wait=yes" },
		{ "drawing:wait_fade", "" },
		{ "drawing:delete", "" },
		{ "sound:play", "wait=no" },
		{ "sound:level", "level:d=0dB" },
		{ "sound:fade", "level:d=0dB speed:s=1 wait=no" },
		{ "direct:wait", "time:s=1" },
		{ "direct:reset", "" },
	};

	// the type letters at their E_PARSER_PARAMETER_TYPE values
	private const string TYPES = "--npsd-h";

	/// <summary>
	/// Captures event, command and argument text: "character: talk(name=A, text=hi)" gives
	/// character, talk and "name=A, text=hi"; the line must end with the closing parenthesis.
	/// </summary>
	private static Regex line = new Regex(@"^(?:(\w+)\s*:\s*)?(\w+)\s*\((.*)\)$");
	/// <summary>
	/// Matches zero or more name=value pairs separated by commas. A value is either double-quoted
	/// with no inner quotes, or plain text with no commas or quotes. An empty list matches, and
	/// each repetition adds one capture to both groups at the same index.
	/// </summary>
	private static Regex args = new Regex(@"^\s*(?:(\w+)\s*=\s*(""[^""]*""|[^,""]*?)\s*(?:,\s*|$))*$");
	private static Regex def = new Regex(@"^(\w+)(?::([npsdh]))?(=(.*))?$");
	/// <summary>
	/// The unit is dropped without being checked against the type, so 3dB given for a percent
	/// parameter still reads as 3.
	/// </summary>
	private static Regex number = new Regex(@"^([-+]?(?:\d+\.?\d*|\.\d+))(%|s|dB|px)?$");
	private static Regex hex = new Regex(@"^#?([0-9a-fA-F]{6})$");

	/// <summary>
	/// Static field initializers run before this body, so table already holds the listed commands
	/// when the wait_ entries, which take only a name, are added.
	/// </summary>
	static ZParser()
	{
		// character: wait_talk(name=A) etc.
		foreach (string c in "talk walk step stop sit stand turn bow look gaze jump openmouth tumble pose sequencepose mocap".Split(' ')) {
			table.Add("character:wait_" + c, "");
		}
	}

	// the parser keeps nothing from line to line
	public void resetParser()
	{
	}

	// null: blank, comment, not TVML, unknown command or broken line
	public Doit Parser(string text)
	{
		Match m = line.Match(text.Trim());
		if (m.Success == false) {
			return null;
		}
		// a command without event is direct's: wait(time=1)
		string ev = m.Groups[1].Success ? m.Groups[1].Value : "direct";
		string spec;
		Match a = args.Match(m.Groups[3].Value);
		if (table.TryGetValue(ev + ":" + m.Groups[2].Value, out spec) == false || a.Success == false) {
			return null;
		}

		Doit doit = new Doit();
		doit.eventname = ev;
		doit.commandname = m.Groups[2].Value;
		// Every command except direct's gets a leading name parameter, so character:talk yields
		// name, text, caption and wait.
		string[] defs = ((ev == "direct") ? spec : "name= " + spec).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		doit.parameter = new Parameter[defs.Length];
		for (int i = 0; i < defs.Length; i++) {
			Match d = def.Match(defs[i]);
			Parameter p = new Parameter();
			p.name = d.Groups[1].Value;
			// A def with no type letter looks up the empty string, which IndexOf finds at 0.
			p.type = (E_PARSER_PARAMETER_TYPE)TYPES.IndexOf(d.Groups[2].Value);
			p.pis = E_PARSER_PARAMETER_IS.EPPI_OMITTED;
			// A def without = (such as rx:n in definepose) leaves the parameter omitted unless the
			// script gives it, while an empty default such as text= still counts as a default.
			// setValue marks the value as specified, so pis is set back to default afterwards.
			if (d.Groups[3].Success) {
				setValue(ref p, d.Groups[4].Value);
				p.pis = E_PARSER_PARAMETER_IS.EPPI_DEFAULT;
			}
			CaptureCollection names = a.Groups[1].Captures;
			// Every pair with this name is applied in order, so a name given twice keeps the last
			// value; names the spec lacks are ignored.
			for (int n = 0; n < names.Count; n++) {
				if (names[n].Value == p.name) {
					setValue(ref p, a.Groups[2].Captures[n].Value.Trim('"'));
				}
			}
			if (p.name == "wait") {
				// Commands whose spec has no wait parameter keep wait false; a wait=yes default
				// makes it true unless the script says otherwise.
				doit.wait = (p.cval == "yes");
			}
			doit.parameter[i] = p;
		}
		return doit;
	}

	// the value as written; a number of a numeric type also in fval (42% -> 42, -6dB -> -6),
	// a hex colour as "#rrggbb" (ffff00 -> #ffff00)
	private static void setValue(ref Parameter p, string v)
	{
		p.cval = v;
		p.fval = 0.0f;
		p.pis = E_PARSER_PARAMETER_IS.EPPI_SPECIFIED;
		if (p.type == E_PARSER_PARAMETER_TYPE.EPPT_STRING) {
			return;
		}
		Match n = (p.type == E_PARSER_PARAMETER_TYPE.EPPT_NUMBER_HEX) ? hex.Match(v) : number.Match(v);
		// A value that fits no pattern keeps its text, an fval of 0 and the specified mark, so the
		// colour default transparent stays "transparent".
		if (n.Success == false) {
			return;
		}
		if (p.type == E_PARSER_PARAMETER_TYPE.EPPT_NUMBER_HEX) {
			p.cval = "#" + n.Groups[1].Value;
			// ffff00 gives #ffff00 with fval 16776960; a percent such as 100% gives fval 100, not
			// 1.
			p.fval = Convert.ToInt32(n.Groups[1].Value, 16);
		} else {
			p.fval = float.Parse(n.Groups[1].Value, CultureInfo.InvariantCulture);
		}
		p.pis = E_PARSER_PARAMETER_IS.NUMBER;
	}
}
