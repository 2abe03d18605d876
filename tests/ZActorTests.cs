/*
 * Checks ZActor's talk, placement, turn, bow, look, poses and motion capture. Each test plays TVML
 * lines through ZTvmlengine on a fresh scene and reads the actor's bones as they move. Watch
 * callbacks record a peak or a first value frame by frame, and the end state is checked after the
 * script stops. The mocap tests first write a small BVH file into a temporary data folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// ZActor through TVML scripts played by ZTvmlengine on the stand-in scene
public class ZActorTests
{
	private static Transform Bone(string actor, string name)
	{
		return Scene.Find(GameObject.Find(actor).transform, name);
	}

	// how far a bone is turned from its rest (identity in the scene)
	private static float Bent(string actor, string name)
	{
		return Quaternion.Angle(Quaternion.identity, Bone(actor, name).localRotation);
	}

	/// <summary>
	/// Quaternion.Angle is used rather than Euler values, because one rotation can have several
	/// Euler forms.
	/// </summary>
	private static bool Near(Quaternion q, float rx, float ry, float rz)
	{
		return Quaternion.Angle(q, Quaternion.Euler(rx, ry, rz)) < 0.5f;
	}

	[Fact]
	public void TalkMovesTheJawUntilTheSpeechEnds()
	{
		ZTvmlengine engine = Script.Engine();
		float open = 0.0f;
		// open keeps the widest jaw angle seen over all frames. The asserts below require that jaw
		// and head are back at rest once the speech ends.
		int frames = Script.Play(engine, "character: talk(name=A, text=\"こんにちは。今日はいい天気ですね。\")", () => open = Mathf.Max(open, Bent("A", "Jaw")));
		Assert.True(frames > 60, "frames " + frames);
		Assert.True(open > 0.2f, "jaw " + open);
		Assert.False(GameObject.Find("A").GetComponent<ZActor>().IsTalk());
		Assert.Equal(0.0f, Bent("A", "Jaw"), 2);
		Assert.Equal(0.0f, Bent("A", "Head"), 2);
	}

	[Fact]
	public void PositionPlacesAtOnceAndVisibleHides()
	{
		ZTvmlengine engine = Script.Engine();
		// posture=up applies the pose defined on the line before, so LeftArm ends at rz 80.
		// switch=off turns off the Body renderer.
		Script.Play(engine, "character: definepose(name=A, pose=up, joint=LeftUpperArm, rz=80)\n" +
			"character: position(name=A, x=1, y=0.5, z=2, ry=90, scale=2, posture=up)\n" +
			"character: visible(name=A, switch=off)");
		Transform a = GameObject.Find("A").transform;
		Assert.True(a.position == new Vector3(1.0f, 0.5f, 2.0f), a.position.ToString());
		Assert.True(Near(a.rotation, 0.0f, 90.0f, 0.0f));
		Assert.True(a.localScale == new Vector3(2.0f, 2.0f, 2.0f));
		Assert.True(Near(Bone("A", "LeftArm").localRotation, 0.0f, 0.0f, 80.0f));
		Assert.False(Scene.Find(a, "Body").GetComponent<Renderer>().enabled);
		Script.Play(engine, "character: visible(name=A, switch=on)");
		Assert.True(Scene.Find(a, "Body").GetComponent<Renderer>().enabled);
	}

	// A faces 180: to 270 the shorter way is to the right (y growing)
	[Theory]
	[InlineData("", 270.0f, 1)]
	[InlineData("left", 270.0f, -1)]
	[InlineData("right", 90.0f, 1)]
	public void TurnEndsAtHeading(string type, float d, int way)
	{
		ZTvmlengine engine = Script.Engine();
		Transform a = GameObject.Find("A").transform;
		float first = 0.0f;
		// first keeps the earliest nonzero change of heading, signed by DeltaAngle from 180. To
		// 270 by default the sign is positive. With left, the turn passes 90, so it is negative.
		// To 90 with right, the turn passes 270, so it is positive.
		string t = (type == string.Empty) ? string.Empty : ", type=" + type;
		int frames = Script.Play(engine, "character: turn(name=A, d=" + d + ", speed=1" + t + ")", () => {
			if (first == 0.0f) {
				first = Mathf.DeltaAngle(180.0f, a.eulerAngles.y);
			}
		});
		Assert.Equal(way, Math.Sign(first));
		Assert.True(frames > 20, "frames " + frames);
		Assert.True(Near(a.rotation, 0.0f, d, 0.0f), a.eulerAngles.ToString());
	}

	[Fact]
	public void BowBendsAndComesBackUp()
	{
		ZTvmlengine engine = Script.Engine();
		float deepest = 0.0f;
		Script.Play(engine, "character: bow(name=A, speed=1, level=30)", () => deepest = Mathf.Max(deepest, Bent("A", "Spine")));
		// Zero decimals means rounding, so the deepest spine bend must round to 30.
		Assert.Equal(30.0f, deepest, 0);
		Assert.Equal(0.0f, Bent("A", "Spine"), 1);
		Assert.Equal(0.0f, Bent("A", "Head"), 1);
	}

	[Fact]
	public void LookTurnsTheHeadTowardAnotherActor()
	{
		ZTvmlengine engine = Script.Engine();
		Script.Play(engine, "character: look(name=A, target=B, speed=1)");
		Vector3 toB = Bone("B", "Head").position - Bone("A", "Head").position;
		// The head need only point roughly at B, within 20 degrees, while the eye must be within 1
		// degree.
		Assert.True(Vector3.Angle(Bone("A", "Head").forward, toB) < 20.0f);
		Assert.True(Vector3.Angle(Bone("A", "LeftEye").forward, toB) < 1.0f);
		// B walks off: the look keeps following it
		GameObject.Find("B").transform.position += new Vector3(0.0f, 0.0f, -1.0f);
		// A second of frames lets the look re-aim at B's new place.
		PlayerLoop.Run(1.0f);
		toB = Bone("B", "Head").position - Bone("A", "Head").position;
		Assert.True(Vector3.Angle(Bone("A", "LeftEye").forward, toB) < 1.0f);
		Script.Play(engine, "character: look(name=A, target=lookforward)");
		// One more frame lets the head settle after lookforward.
		PlayerLoop.Step();
		Assert.Equal(0.0f, Bent("A", "Head"), 1);
	}

	[Fact]
	public void PoseAndSequenceposeReachTheirPoses()
	{
		ZTvmlengine engine = Script.Engine();
		// P2 is defined twice, once per joint, and both joints are reached at the end. At speed
		// 0.5 the script takes more than 25 frames.
		int frames = Script.Play(engine, "character: definepose(name=A, pose=P1, joint=LeftUpperArm, rz=60)\n" +
			"character: definepose(name=A, pose=P2, joint=LeftUpperArm, rz=-30)\n" +
			"character: definepose(name=A, pose=P2, joint=Head, rx=20)\n" +
			"character: pose(name=A, pose=P1, speed=0.5, type=uniform)\n" +
			"character: pose(name=A, pose=nothing)");
		Assert.True(frames > 25, "frames " + frames);
		Assert.True(Near(Bone("A", "LeftArm").localRotation, 0.0f, 0.0f, 60.0f));
		Script.Play(engine, "character: definesequencepose(name=A, sequencepose=S, pose=P2, speed=0.3, type=uniform)\n" +
			"character: definesequencepose(name=A, sequencepose=S, pose=P1, speed=0.3, type=uniform)\n" +
			"character: definesequencepose(name=A, sequencepose=S, pose=P2, speed=0.3, type=gravity)\n" +
			"character: sequencepose(name=A, sequencepose=S, speed=1)");
		Assert.True(Near(Bone("A", "LeftArm").localRotation, 0.0f, 0.0f, -30.0f));
		Assert.True(Near(Bone("A", "Head").localRotation, 20.0f, 0.0f, 0.0f));
	}

	// hips 50 high (the leg), moving 25 along x; the left arm rolls 0, 45, 90; the head is ignored
	private const string BVH = "HIERARCHY\nROOT Hips\n{\n OFFSET 0 0 0\n CHANNELS 6 Xposition Yposition Zposition Zrotation Xrotation Yrotation\n" +
		" JOINT LeftHip\n {\n  OFFSET 5 -5 0\n  CHANNELS 0\n  JOINT LeftKnee\n  {\n   OFFSET 0 -20 0\n   CHANNELS 0\n" +
		"   JOINT LeftAnkle\n   {\n    OFFSET 0 -20 0\n    CHANNELS 0\n    End Site\n    {\n     OFFSET 0 -5 0\n    }\n   }\n  }\n }\n" +
		" JOINT LeftShoulder\n {\n  OFFSET 5 30 0\n  CHANNELS 3 Zrotation Xrotation Yrotation\n }\n" +
		" JOINT Head\n {\n  OFFSET 0 40 0\n  CHANNELS 3 Zrotation Xrotation Yrotation\n }\n}\n" +
		"MOTION\nFrames: 3\nFrame Time: 0.5\n0 50 0 0 0 0 0 0 0 0 30 0\n12.5 50 0 0 0 0 45 0 0 0 30 0\n25 50 0 0 0 0 90 0 0 0 30 0\n";

	// plays the script after opening m.bvh (BVH) as motion M
	private static int PlayMocap(ZTvmlengine engine, string script, Action watch)
	{
		// The folder is fixed, so each call rewrites the same m.bvh.
		string dir = Path.Combine(Path.GetTempPath(), "zactortests");
		Directory.CreateDirectory(Path.Combine(dir, "Resources"));
		File.WriteAllText(Path.Combine(dir, "Resources", "m.bvh"), BVH);
		string data = Application.dataPath;
		Application.dataPath = dir;
		try {
			return Script.Play(engine, "character: openmocap(motion=M, filename=m.bvh)\n" + script, watch);
		} finally {
			// Restoring in finally keeps a failing play from leaving later tests reading from this
			// folder.
			Application.dataPath = data;
		}
	}

	[Fact]
	public void MocapMovesHipsAndArmAsTheFileSays()
	{
		ZTvmlengine engine = Script.Engine();
		Transform a = GameObject.Find("A").transform;
		Vector3 start = a.position;
		float half = 0.0f;
		int n = 0;
		int frames = PlayMocap(engine, "character: mocap(name=A, motion=M, jointignored=Head)\n" +
			"character: mocap(name=A, motion=none)", () => {
				// the mocap starts on the second frame: half its time on the 31st
				if (++n == 31) {
					half = Bone("A", "LeftArm").localEulerAngles.z;
				}
			});
		Assert.InRange(frames, 55, 70);
		// The arm rolls from 0 to 90 over the motion, so halfway it reads between 40 and 50.
		Assert.InRange(half, 40.0f, 50.0f);
		Assert.True(Near(Bone("A", "LeftArm").localRotation, 0.0f, 0.0f, 90.0f));
		Assert.Equal(0.0f, Bent("A", "Head"), 1);
		// half a hip height along the actor's x (it faces 180)
		Vector3 moved = a.position - start;
		// The leg runs 5 + 20 + 20 + 5 = 50 below the hips, so moving 25 along x is half of it.
		// Because A faces 180, moving along its x means moving along world -x.
		Assert.True((moved - new Vector3(-0.104f, 0.0f, 0.0f)).magnitude < 0.001f, moved.ToString());
	}

	// the arm from the pose (60) into the first frame (0) in 1 s, the motion (to 90) in 1 s, back to 60 in 1 s; the hips stay
	[Fact]
	public void MocapGoesIntoItsFirstFrameAndBackToThePoseBefore()
	{
		ZTvmlengine engine = Script.Engine();
		Transform a = GameObject.Find("A").transform;
		float x = a.position.x;
		float pre = 0.0f;
		int n = 0;
		int frames = PlayMocap(engine, "character: definepose(name=A, pose=up, joint=LeftUpperArm, rz=60)\n" +
			"character: pose(name=A, pose=up)\n" +
			"character: mocap(name=A, motion=M, preresettime=1, resettime=1)", () => {
				// Step 35 falls in the first second, where the arm goes from the pose's 60 to the
				// first frame's 0. A reading of 25 to 35 is about halfway.
				if (++n == 35) {
					pre = Bone("A", "LeftArm").localEulerAngles.z;
				}
			});
		Assert.InRange(frames, 175, 190);
		Assert.InRange(pre, 25.0f, 35.0f);
		Assert.True(Near(Bone("A", "LeftArm").localRotation, 0.0f, 0.0f, 60.0f));
		// The reset brings the arm back to the pose but keeps the hips' travel: the same 0.104
		// along -x.
		Assert.Equal(x - 0.104f, a.position.x, 3);
	}
}
