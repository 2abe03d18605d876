/*
 * Builds the scene that Program starts from. It makes a main camera, six actors A to F standing in
 * a row, each with a placeholder bone tree and its own close-up camera, then a wide camera, a
 * narrator object, and finally the engine object carrying ZTvmlengine. Actors, cameras and the
 * narrator are marked with the tvmlactor, tvmlcamera and tvmlnarrator tags, and Show lists actors
 * by that tag.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// The scene that Unity would load: the engine object, the characters A-F as blank placeholder
// models, the cameras, a narrator and the main camera.
public static class Scene
{
	public static readonly string[] actors = { "A", "B", "C", "D", "E", "F" };

	// bones of the placeholder model, named as Modelinfo's defaults: name, parent, local position
	private static readonly string[,] bones = {
		{ "hip", "", "0,0.208,0" },
		{ "Spine", "hip", "0,0.05,0" },
		{ "Neck", "Spine", "0,0.08,0" },
		{ "Head", "Neck", "0,0.03,0" },
		{ "Jaw", "Head", "0,0.01,0.02" },
		{ "LeftEye", "Head", "-0.015,0.04,0.03" },
		{ "RightEye", "Head", "0.015,0.04,0.03" },
		{ "LeftShoulder", "Spine", "-0.02,0.07,0" },
		{ "LeftArm", "LeftShoulder", "-0.03,0,0" },
		{ "LeftForeArm", "LeftArm", "-0.06,0,0" },
		{ "LeftHand", "LeftForeArm", "-0.06,0,0" },
		{ "RightShoulder", "Spine", "0.02,0.07,0" },
		{ "RightArm", "RightShoulder", "0.03,0,0" },
		{ "RightForeArm", "RightArm", "0.06,0,0" },
		{ "RightHand", "RightForeArm", "0.06,0,0" },
		{ "LeftUpLeg", "hip", "-0.03,-0.018,0" },
		{ "LeftLeg", "LeftUpLeg", "0,-0.072,0" },
		{ "LeftFoot", "LeftLeg", "0,-0.082,0" },
		{ "RightUpLeg", "hip", "0.03,-0.018,0" },
		{ "RightLeg", "RightUpLeg", "0,-0.072,0" },
		{ "RightFoot", "RightLeg", "0,-0.082,0" }
	};

	// a new scene; returns the engine object
	public static GameObject Build()
	{
		PlayerLoop.Reset();
		// Set before any component is added below, because Resources.Load looks for its files
		// under this folder.
		Application.dataPath = FindSrc();

		GameObject main = new GameObject("Main Camera");
		main.tag = "MainCamera";
		main.AddComponent<Camera>();
		Place(main, new Vector3(0, 0.6f, -3.0f), new Vector3(0, 0.2f, 0));

		for (int i = 0; i < actors.Length; i++) {
			GameObject actor = new GameObject(actors[i]);
			actor.tag = "tvmlactor";
			// Spaced 0.5 apart and centred on x = 0: A stands at -1.25, C at -0.25 and F at 1.25.
			actor.transform.position = new Vector3(-1.25f + 0.5f * i, 0, 0);
			// Turned 180 degrees about y so each actor faces -z, toward the main camera at z = -3.
			actor.transform.rotation = Quaternion.Euler(0, 180, 0);
			BuildModel(actor);
			actor.AddComponent<MoveObject>();

			GameObject cam = new GameObject("Cam" + actors[i]);
			cam.tag = "tvmlcamera";
			cam.AddComponent<Camera>();
			// A close-up camera one unit in front of its actor and 0.35 up, aimed at a point 0.3
			// above the actor's feet; for A it sits at (-1.25, 0.35, -1) and looks at (-1.25, 0.3,
			// 0).
			Place(cam, actor.transform.position + new Vector3(0, 0.35f, -1.0f), actor.transform.position + new Vector3(0, 0.3f, 0));
		}
		GameObject camaf = new GameObject("CamAF");
		camaf.tag = "tvmlcamera";
		camaf.AddComponent<Camera>();
		Place(camaf, new Vector3(0, 0.8f, -3.5f), new Vector3(0, 0.2f, 0));

		GameObject narrator = new GameObject("N");
		narrator.tag = "tvmlnarrator";

		GameObject engine = new GameObject("TVML");
		engine.AddComponent<ZTvmlengine>();
		return engine;
	}

	private static void Place(GameObject go, Vector3 position, Vector3 target)
	{
		// The position is set before LookAt because LookAt turns the object from where it already
		// stands.
		go.transform.position = position;
		go.transform.LookAt(target);
	}

	private static void BuildModel(GameObject actor)
	{
		GameObject body = new GameObject("Body");
		body.AddComponent<Renderer>();
		body.transform.SetParent(actor.transform, false);
		// Rows are made in table order, and Find only searches bones already attached, so each
		// parent row must come before its children; an empty parent puts the bone directly under
		// the actor, as with hip at local y 0.208.
		for (int i = 0; i < bones.GetLength(0); i++) {
			GameObject bone = new GameObject(bones[i, 0]);
			Transform parent = bones[i, 1] == string.Empty ? actor.transform : Find(actor.transform, bones[i, 1]);
			string[] p = bones[i, 2].Split(',');
			bone.transform.SetParent(parent, false);
			bone.transform.localPosition = new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture));
		}
	}

	// a bone anywhere under t
	public static Transform Find(Transform t, string name)
	{
		// Depth-first search that includes t itself: the first match in child order wins, and null
		// means there is no bone of that name under t.
		if (t.name == name) return t;
		foreach (Transform c in t) {
			Transform found = Find(c, name);
			if (found != null) return found;
		}
		return null;
	}

	// the project's scripts folder (Unity's Assets): src beside the build
	private static string FindSrc()
	{
		// Walks from the build directory up to the filesystem root and takes the first folder
		// holding src/ZTvmlengine.cs; if none does, the relative path src is returned, which
		// resolves against the current directory.
		for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent) {
			if (File.Exists(Path.Combine(d.FullName, "src", "ZTvmlengine.cs"))) return Path.Combine(d.FullName, "src");
		}
		return "src";
	}
}
