// A plain stand-in of the Unity engine (UnityEngine.dll): the frame loop that the host drives,
// the clock, the screen, the application and the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// the host's handle on the player: one Step is one frame
	public static partial class PlayerLoop
	{
		public const float frameTime = 1.0f / 60.0f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();

		// empties the scene; the clock and the input start again
		public static void Reset()
		{
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			Time.time = 0.0f;
			Time.deltaTime = 0.0f;
			Time.frameCount = 0;
			Input.Clear();
			AudioListener.volume = 1.0f;
		}

		public static GameObject[] Objects
		{
			get { return objects.ToArray(); }
		}

		public static void Step()
		{
			Time.deltaTime = frameTime;
			Time.time += frameTime;
			Time.frameCount++;
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (!b.destroyed && !b.started && b.enabled) {
					b.started = true;
					b.SendMessageInternal("Start");
				}
			}
			Send("Update");
			RunCoroutines(false);
			Event.current = Input.FrameEvent();
			Send("OnGUI");
			RunCoroutines(true);
			foreach (Object o in destroyQueue.ToArray()) o.OnDestroyObject();
			destroyQueue.Clear();
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
			Input.Clear();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / frameTime);
			for (int i = 0; i < frames; i++) Step();
		}

		// the application quits: every script gets OnDestroy
		public static void Quit()
		{
			foreach (GameObject go in objects.ToArray()) Object.DestroyImmediate(go);
		}

		private static void Send(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (!b.destroyed && b.started && b.enabled) b.SendMessageInternal(message);
			}
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.done && (endOfFrame || co.lastFrame < Time.frameCount) && co.Ready(endOfFrame)) co.MoveNext();
			}
		}
	}

	public static partial class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }

		public static float fixedTime
		{
			get { return time; }
		}
	}

	public static partial class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static partial class Application
	{
		// set by the host: the project's assets folder
		public static string dataPath { get; set; } = ".";

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static partial class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogException(Exception e)
		{
			Console.WriteLine("Exception: " + e);
		}
	}
}
