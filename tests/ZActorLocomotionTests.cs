using System;
using UnityEngine;
using Xunit;

// walk, step, stop, sit, stand, jump and tumble through TVML scripts on the stand-in scene
public class ZActorLocomotionTests
{
	private readonly ZTvmlengine engine;

	public ZActorLocomotionTests()
	{
		// a new scene and engine for each test
		engine = Script.Engine();
	}

	private int Play(string script, Action watch = null)
	{
		return Script.Play(engine, script, watch);
	}

	private static Transform T(string name)
	{
		return GameObject.Find(name).transform;
	}

	private static float Bent(string actor, string bone)
	{
		return Quaternion.Angle(Quaternion.identity, Scene.Find(T(actor), bone).localRotation);
	}

	private static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.01f, actual.ToString());
	}

	private static void Heading(float d, string actor)
	{
		// within half a degree of a turn of d about y
		Assert.True(Quaternion.Angle(Quaternion.Euler(0.0f, d, 0.0f), T(actor).rotation) < 0.5f, T(actor).eulerAngles.ToString());
	}

	// A stands at (-1.25, 0, 0) facing 180: it turns round and walks 1 m in 5 steps of 0.5 s
	[Fact]
	public void WalkTurnsAndEndsAtThePlaceFeetTogether()
	{
		float knee = 0.0f, arm = 0.0f;
		int frames = Play("character: walk(name=A, x=-1.25, z=1, armswing=20)", () => {
			knee = Mathf.Max(knee, Bent("A", "LeftLeg"));
			arm = Mathf.Max(arm, Bent("A", "RightArm"));
		});
		Assert.InRange(frames, 230, 250);
		Near(new Vector3(-1.25f, 0.0f, 1.0f), T("A").position);
		Heading(0.0f, "A");
		Assert.True(knee > 20.0f, "knee " + knee);
		// the peak arm swing is within a degree of armswing=20
		Assert.InRange(arm, 19.0f, 21.0f);
		// at the end the legs and arms are back at rest: feet together
		Assert.Equal(0.0f, Bent("A", "LeftUpLeg"), 1);
		Assert.Equal(0.0f, Bent("A", "RightLeg"), 1);
		Assert.Equal(0.0f, Bent("A", "RightArm"), 1);
	}

	// a walk's turn holds the script only through the walk's wait: D starts while B still turns toward its place
	[Fact]
	public void WalkWithoutWaitLetsTheNextLineRunDuringItsTurn()
	{
		bool? turning = null;
		Play("character: turn(name=B, d=90)\ncharacter: walk(name=B, x=0.5, z=-1, wait=no)\ncharacter: walk(name=D, x=0.5, z=0.5)", () => {
			// the first frame D has turned away from 180 records whether B still turns
			if (turning == null && Quaternion.Angle(Quaternion.Euler(0.0f, 180.0f, 0.0f), T("D").rotation) > 0.5f) {
				turning = GameObject.Find("B").GetComponent<ZActor>().IsTurn();
			}
		});
		// Assert.True on a bool? also fails on null, when D never turned
		Assert.True(turning);
	}

	// B faces 180 from (-0.75, 0, 0); stop ends a walk of 10 steps at the step after 1.2 s (the third)
	[Fact]
	public void WalkByStepsGoesThatManyStridesAndStopHaltsIt()
	{
		// facing 180, forward is -z: 3 × 0.3 = 0.9
		Play("character: walk(name=B, step=3, stride=0.3)");
		Near(new Vector3(-0.75f, 0.0f, -0.9f), T("B").position);
		Heading(180.0f, "B");
		// on from -0.9 to -1.5 in three steps, 0.2 each with no stride given
		int frames = Play("character: walk(name=B, step=10, wait=no)\nwait(time=1.2)\ncharacter: stop(name=B)");
		// about 1.2 s plus finishing the step under way
		Assert.InRange(frames, 115, 125);
		Near(new Vector3(-0.75f, 0.0f, -1.5f), T("B").position);
		Assert.False(GameObject.Find("B").GetComponent<ZActor>().IsWalk());
		Assert.Equal(0.0f, Bent("B", "LeftUpLeg"), 1);
	}

	// A faces 180 from (-1.25, 0, 0): two strides back are toward +z
	[Fact]
	public void WalkByNegativeStepsGoesBackFacingTheSameWay()
	{
		// 2 × 0.3 = 0.6 toward +z
		Play("character: walk(name=A, step=-2, stride=0.3)");
		Near(new Vector3(-1.25f, 0.0f, 0.6f), T("A").position);
		Heading(180.0f, "A");
	}

	// C faces 180 from (-0.25, 0, 0): its right is -x; the right leg leads
	[Fact]
	public void StepGoesSidewaysWithoutTurning()
	{
		float lead = 0.0f;
		Play("character: step(name=C, x=0.4)", () => {
			// the first frame the right hip rolls
			if (lead == 0.0f) lead = Scene.Find(T("C"), "RightUpLeg").localEulerAngles.z;
		});
		// a small positive roll shows the right leg leads
		Assert.InRange(lead, 0.1f, 10.0f);
		// -0.25 - 0.4 = -0.65
		Near(new Vector3(-0.65f, 0.0f, 0.0f), T("C").position);
		Heading(180.0f, "C");
	}

	[Fact]
	public void SitLowersTheHipsAndStandRaisesThem()
	{
		Transform hip = Scene.Find(T("D"), "hip");
		Transform foot = Scene.Find(T("D"), "LeftFoot");
		Vector3 stand = foot.position;
		Play("character: sit(name=D)");
		// the hips drop to 0.082 and move 0.072 forward while the foot stays where it stood
		Near(new Vector3(0.25f, 0.082f, 0.072f), hip.position);
		Assert.True(Bent("D", "LeftLeg") > 90.0f);
		Near(stand, foot.position);
		Play("character: stand(name=D)");
		// back to the standing hip height 0.208
		Near(new Vector3(0.25f, 0.208f, 0.0f), hip.position);
		Assert.Equal(0.0f, Bent("D", "LeftLeg"), 1);
	}

	// E at (0.75, 0, 0) facing 180
	[Theory]
	[InlineData("x=1, z=1", 1.0f, 1.0f)]
	[InlineData("x=0.5, z=1, mode=dxz", 1.25f, 1.0f)]
	public void JumpLandsAtThePlaceTurned(string to, float x, float z)
	{
		float top = 0.0f;
		int frames = Play("character: jump(name=E, " + to + ", d=90, height=0.3)", () => top = Mathf.Max(top, T("E").position.y));
		Assert.InRange(frames, 58, 64);
		// the peak is within a centimetre below height=0.3
		Assert.InRange(top, 0.29f, 0.301f);
		Near(new Vector3(x, 0.0f, z), T("E").position);
		Heading(90.0f, "E");
	}

	// 30 degrees take 1/6 s
	[Fact]
	public void TumbleTiltsTheBodyAndStandsItUp()
	{
		Play("character: tumble(name=F, rx=30, rz=10)");
		// 0.5 s is well past the 1/6 s that 30 degrees take
		PlayerLoop.Run(0.5f);
		Assert.True(Quaternion.Angle(Quaternion.Euler(30.0f, 180.0f, 10.0f), T("F").rotation) < 0.5f, T("F").eulerAngles.ToString());
		// a tumble tilts in place
		Assert.Equal(1.25f, T("F").position.x, 3);
		Play("character: tumble(name=F, rx=0, rz=0)");
		PlayerLoop.Run(0.5f);
		Heading(180.0f, "F");
	}

	// wait_tumble holds the script until the body is tilted
	[Fact]
	public void WaitTumbleHoldsTheScript()
	{
		// with wait=no the tumble alone would not hold the script; wait_tumble must
		Play("character: tumble(name=F, rx=30, wait=no)\ncharacter: wait_tumble(name=F)");
		Assert.True(Quaternion.Angle(Quaternion.Euler(30.0f, 180.0f, 0.0f), T("F").rotation) < 0.5f, T("F").eulerAngles.ToString());
	}
}
