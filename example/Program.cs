using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

// The start: builds the scene and drives the frame loop, as Unity would.
//   tvmlplayer 2chconv | tvmlplayer demo <script file>
// then one input line at a time: click <label>, type <text>, key <KeyCode>, slider <n> <value>,
// drag <actor> <x> <y> [<scroll>], run <seconds>, show, quit (or the end of the input).
public static class Program
{
	public static int Main(string[] args)
	{
		Console.InputEncoding = Console.OutputEncoding = new UTF8Encoding(false);
		Start(args[0] == "demo" ? File.ReadAllText(args[1]) : null);
		string line;
		while ((line = Console.ReadLine()) != null && Do(line)) {
		}
		Console.Write(Show());
		PlayerLoop.Quit();
		return 0;
	}

	// the scene with 2chconv, or with the demo controller and its script, as the Inspector sets them
	public static GameObject Start(string demoscript)
	{
		GameObject engine = Scene.Build();
		if (demoscript != null) {
			engine.AddComponent<Controller>().tvmlscript = new TextAsset(demoscript);
			return engine;
		}
		bbsconv2ch conv = engine.AddComponent<bbsconv2ch>();
		conv.btnplay = Button("Play");
		conv.btnstop = Button("Stop");
		conv.btnpause = Button("Pause");
		conv.btnfile = Button("File");
		conv.btnlog = Button("Log");
		conv.btnFF = Button("FF");
		return engine;
	}

	// a blank button image: a click finds it by its name
	private static Texture Button(string name)
	{
		return new Texture2D(50, 20) { name = name };
	}

	// one input line, then a frame; false on quit
	public static bool Do(string line)
	{
		string[] w = line.Trim().Split(new char[] { ' ' }, 2);
		string arg = w.Length > 1 ? w[1] : string.Empty;
		string[] a = arg.Split(' ');
		switch (w[0]) {
		case "click": PlayerLoop.Click(arg); break;
		case "type": PlayerLoop.Type(arg); break;
		case "key": PlayerLoop.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
		case "slider": PlayerLoop.Slider(int.Parse(a[0]), Num(a[1])); break;
		case "drag": Drag(GameObject.Find(a[0]), Num(a[1]), Num(a[2]), a.Length > 3 ? Num(a[3]) : 0.0f); break;
		case "run": PlayerLoop.Run(Num(arg)); return true;
		case "show": Console.Write(Show()); return true;
		case "quit": return false;
		default: return true;
		}
		PlayerLoop.Step();
		return true;
	}

	private static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// the mouse takes the actor where it stands and lets it go at (x, y) on the screen; the wheel turns it
	private static void Drag(GameObject actor, float x, float y, float scroll)
	{
		if (actor == null) return; // no such actor
		PlayerLoop.Mouse(Camera.main.WorldToScreenPoint(actor.transform.position), 0.0f);
		actor.SendMessage("OnMouseDown");
		PlayerLoop.Mouse(new Vector3(x, y, 0.0f), scroll);
		actor.SendMessage("OnMouseDrag");
	}

	// the screen as text: the camera in use, the actors, the caption, the GUI texts and images
	public static string Show()
	{
		StringBuilder s = new StringBuilder();
		ZCamera cam = ZCameraDB.getActiveCamera();
		s.AppendLine("camera " + (cam == null ? "-" : cam.name));
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("tvmlactor")) {
			Vector3 p = go.transform.position;
			ZActor actor = go.GetComponent<ZActor>();
			s.AppendLine(Format("actor {0} at {1:0.00} {2:0.00} {3:0.00} heading {4:0}{5}", go.name, p.x, p.y, p.z, go.transform.eulerAngles.y, actor != null && actor.IsTalk() ? " talking" : ""));
		}
		GameObject caption = GameObject.Find("subtitle");
		s.AppendLine("caption " + (caption == null ? string.Empty : caption.GetComponent<GUIText>().text));
		foreach (GameObject go in PlayerLoop.Objects) {
			GUIText t = go.GetComponent<GUIText>();
			GUITexture i = go.GetComponent<GUITexture>();
			if (t != null && t.enabled && go != caption) s.AppendLine("text " + go.name + " " + t.text);
			if (i != null && i.enabled) s.AppendLine(Format("image {0} {1:0} {2:0} {3:0} {4:0}", go.name, i.pixelInset.x, i.pixelInset.y, i.pixelInset.width, i.pixelInset.height));
		}
		return s.ToString();
	}

	private static string Format(string format, params object[] args)
	{
		return string.Format(CultureInfo.InvariantCulture, format, args);
	}
}
