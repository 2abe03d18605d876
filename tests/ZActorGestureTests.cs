using System;
using UnityEngine;
using Xunit;

// gesture, autogesture, swing and shake played through ZTvmlengine on the stand-in scene
public class ZActorGestureTests
{
	private const string TALK = "character: talk(name=A, text=\"こんにちは。今日はいい天気ですね。\")";

	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own scene and engine
	/// </summary>
	private readonly ZTvmlengine engine = Script.Engine();

	private void Play(string script, Action watch = null)
	{
		Script.Play(engine, script, watch);
	}

	private static Transform Bone(string name)
	{
		return Scene.Find(GameObject.Find("A").transform, name);
	}

	// a bone's turn from its rest, signed about x for the head (a nod is forward)
	private static float Bent(string name)
	{
		// the head is signed, so a backward nod comes out negative and does not count in a Max;
		// other bones give an unsigned angle
		return name == "Head" ? Mathf.DeltaAngle(0.0f, Bone(name).localEulerAngles.x) : Quaternion.Angle(Quaternion.identity, Bone(name).localRotation);
	}

	// the largest nod and arm while the script plays
	private Vector2 Moves(string script)
	{
		float nod = 0.0f, arm = 0.0f;
		// arm sums LeftArm and RightForeArm
		Play(script, () => { nod = Mathf.Max(nod, Bent("Head")); arm = Mathf.Max(arm, Bent("LeftArm") + Bent("RightForeArm")); });
		return new Vector2(nod, arm);
	}

	[Theory]
	[InlineData("gesture", "type=stress, speed=2", true, false)]
	[InlineData("gesture", "type=arm, degree=2", false, true)]
	[InlineData("autogesture", "", true, true)]
	public void GestureMovesOnlyWhileTalking(string command, string args, bool nods, bool arms)
	{
		string on = "character: " + command + "(name=A, switch=on, " + args + ")\n";
		// switched on but silent: nothing moves
		Assert.Equal(Vector2.zero, Moves(on + "wait(time=1)"));
		Vector2 m = Moves(TALK);
		// a nod is over 5 degrees, an arm move over 10
		Assert.Equal(nods, m.x > 5.0f);
		Assert.Equal(arms, m.y > 10.0f);
		Play("character: " + command + "(name=A, switch=off)\nwait(time=1)");
		// at rest; the talk's own nods are backward
		Assert.Equal(Vector2.zero, Moves(TALK) + new Vector2(0.0f, Bent("Head")));
	}

	// the body sways as a whole, the neck swing leaves its angle as it is; at off the sway ends at the middle
	[Theory]
	[InlineData("", 4.0f, 0.0f)]
	[InlineData("neck", 0.0f, 4.0f)]
	public void SwingSwaysUntilOff(string type, float body, float neck)
	{
		Transform a = GameObject.Find("A").transform;
		Func<Vector2> sway = () => new Vector2(Quaternion.Angle(Quaternion.Euler(0.0f, 180.0f, 0.0f), a.rotation), Bent("Neck"));
		Vector2 most = Vector2.zero;
		// the largest of each over the 1.5 s wait; body is the turn away from heading 180
		Play("character: swing(name=A, switch=on, speed=2, degree=4, type=" + type + ")\nwait(time=1.5)", () => most = new Vector2(Mathf.Max(most.x, sway().x), Mathf.Max(most.y, sway().y)));
		Assert.True((most - new Vector2(body, neck)).magnitude < 0.1f, most.ToString());
		Play("character: swing(name=A, switch=off)");
		// just after off the sway is still away from the middle; 1 s later it has reached it
		Assert.True(sway().magnitude > 1.0f);
		PlayerLoop.Run(1.0f);
		Assert.Equal(0.0f, sway().magnitude, 3);
	}

	[Fact]
	public void ShakeTremblesUntilOff()
	{
		float chest = 0.0f, head = 0.0f;
		Play("character: shake(name=A, switch=on, degree=3)\nwait(time=0.5)", () => { chest = Mathf.Max(chest, Bent("Spine")); head = Mathf.Max(head, Bent("Head")); });
		Assert.True(chest > 2.0f && head > 2.0f, chest + " " + head);
		Play("character: shake(name=A, switch=off)");
		// one frame after off for both bones to be back at rest
		PlayerLoop.Step();
		Assert.Equal(0.0f, Bent("Spine") + Mathf.Abs(Bent("Head")), 3);
	}

	// the engine's pause holds the speech, play goes on with it from where it was
	[Fact]
	public void PausedTalkGoesOnToItsEnd()
	{
		// the frames a whole talk takes, to compare with the rest after the pause
		int whole = Script.Play(engine, TALK);
		engine.playScript(TALK);
		PlayerLoop.Run(0.5f);
		ZActor actor = GameObject.Find("A").GetComponent<ZActor>();
		engine.pause();
		// 5 s paused still leaves it talking and playing
		PlayerLoop.Run(5.0f);
		Assert.True(actor.IsTalk() && engine.getStatusPlay());
		engine.play();
		float open = 0.0f;
		int rest = Script.Play(engine, null, () => open = Mathf.Max(open, Bent("Jaw")));
		// the 0.5 s played before the pause is not played again, so the rest is over 20 frames
		// shorter than the whole
		Assert.True(open > 0.2f && !actor.IsTalk() && rest < whole - 20, "jaw " + open + ", frames " + rest + " of " + whole);
	}
}
