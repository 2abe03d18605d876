/*
 * Checks ZActorPose directly: it builds a pose from per-joint flags and steps a uniform move
 * through PlayerLoop. Root poses and sequence poses are then checked through TVML scripts played
 * on a fresh scene.
 */
using UnityEngine;
using Xunit;

public class ZActorPoseTests
{
	public ZActorPoseTests()
	{
		PlayerLoop.Reset();
	}

	[Fact]
	public void DefinedPoseIsReachedByUniformMove()
	{
		ZActorPose db = new GameObject().AddComponent<ZActorPose>();
		ManData now = new ManData { node = new Node[50] };
		now.node[(int)E_NODE.lshoulder] = new Node { rx = 10, ry = 20, rz = 30, mx = 1 };
		now.node[(int)E_NODE.head].rx = 40;
		int id = db.makePoseID("p");
		// flags: 0 the value given, 1 the current pose's, 2 not moved
		db.addData(id, "LeftUpperArm", 90, 0, 0, 0, 0, 0, 0, 1, 2, 0, 1, 2, now, false);
		db.addData(id, "Head", 10, 0, 0, 0, 0, 0, 0, 2, 2, 2, 2, 2, now, true);
		db.addData(id, "RestOfAll", 5, 0, 0, 0, 0, 0, 0, 2, 2, 2, 2, 2, now, false);
		db.storePose(id, now);

		// Node is a value type, since a field of an array element is set in place above. Clone
		// therefore gives dat its own copy of every joint.
		ManData dat = new ManData { node = (Node[])now.node.Clone() };
		db.initMoveUniform(id, dat, 1.0f);
		PlayerLoop.Run(0.5f);
		Assert.True(db.MoveUniform(id, ref dat, 1.0f));
		// At 0.5 s of the 1 s move, every moving value is halfway. Arm rx goes 10 → 90, giving 50;
		// mx 1 → 0 gives 0.5; head 40 → 50 gives 45; wrist 0 → 5 gives 2.5.
		Assert.Equal(50, dat.node[(int)E_NODE.lshoulder].rx, 3);
		Assert.Equal(0.5f, dat.node[(int)E_NODE.lshoulder].mx, 3);
		Assert.Equal(45, dat.node[(int)E_NODE.head].rx, 3);
		Assert.Equal(2.5f, dat.node[(int)E_NODE.lwrist].rx, 3);

		PlayerLoop.Run(0.6f);
		// Once the duration has passed, MoveUniform returns false and leaves the targets. ry and
		// rz keep 20 and 30 from the current pose.
		Assert.False(db.MoveUniform(id, ref dat, 1.0f));
		Node arm = dat.node[(int)E_NODE.lshoulder];
		Assert.Equal(new[] { 90f, 20, 30, 0 }, new[] { arm.rx, arm.ry, arm.rz, arm.mx });
		Assert.Equal(50, dat.node[(int)E_NODE.head].rx, 3); // relative: 40 + 10
		Assert.Equal(5, dat.node[(int)E_NODE.lwrist].rx, 3); // only the joints not defined before
	}

	// a pose on Root moves the actor: D rises 5 cm in each type of move
	[Theory]
	[InlineData("")]
	[InlineData("uniform")]
	[InlineData("gravity")]
	public void PoseOnRootMovesTheActor(string type)
	{
		ZTvmlengine engine = Script.Engine();
		Script.Play(engine, "character: definepose(name=D, pose=up, joint=Root, my=0.05, relative=on)\n" +
			"character: pose(name=D, pose=up, speed=0.5, type=" + type + ")");
		Assert.InRange(GameObject.Find("D").transform.position.y, 0.049f, 0.051f);
	}

	// a pose's wait before it does not hold the lines after a sequencepose without wait
	[Fact]
	public void SequenceposeWithoutWaitDoesNotHoldTheScript()
	{
		ZTvmlengine engine = Script.Engine();
		int frames = Script.Play(engine, "character: definepose(name=F, pose=p1, joint=Head, rx=20)\n" +
			"character: definepose(name=F, pose=p2, joint=Head, rx=-20)\n" +
			"character: definesequencepose(name=F, sequencepose=s, pose=p2, type=uniform)\n" +
			"character: pose(name=F, pose=p1)\n" +
			"character: sequencepose(name=F, sequencepose=s, wait=no)\n" +
			"character: visible(name=F)\n" +
			"character: visible(name=F)");
		// Under 15 frames means the lines after the sequencepose ran without waiting for it, and
		// the sequencepose is still going when the script ends.
		Assert.True(frames < 15, "frames " + frames);
		Assert.True(GameObject.Find("F").GetComponent<ZActor>().IsSequencepose());
	}
}
