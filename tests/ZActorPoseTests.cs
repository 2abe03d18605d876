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
		now.node[3] = new Node { rx = 10, ry = 20, rz = 30, mx = 1 };
		now.node[19].rx = 40;
		int id = db.makePoseID("p");
		// flags: 0 the value given, 1 the current pose's, 2 not moved
		db.addData(id, "LeftUpperArm", 90, 0, 0, 0, 0, 0, 0, 1, 2, 0, 1, 2, now, false);
		db.addData(id, "Head", 10, 0, 0, 0, 0, 0, 0, 2, 2, 2, 2, 2, now, true);
		db.addData(id, "RestOfAll", 5, 0, 0, 0, 0, 0, 0, 2, 2, 2, 2, 2, now, false);
		db.storePose(id, now);

		ManData dat = new ManData { node = (Node[])now.node.Clone() };
		db.initMoveUniform(id, dat, 1.0f);
		PlayerLoop.Run(0.5f);
		Assert.True(db.MoveUniform(id, ref dat, 1.0f));
		Assert.Equal(50, dat.node[3].rx, 3);
		Assert.Equal(0.5f, dat.node[3].mx, 3);
		Assert.Equal(45, dat.node[19].rx, 3);
		Assert.Equal(2.5f, dat.node[5].rx, 3);

		PlayerLoop.Run(0.6f);
		Assert.False(db.MoveUniform(id, ref dat, 1.0f));
		Node arm = dat.node[3];
		Assert.Equal(new[] { 90f, 20, 30, 0 }, new[] { arm.rx, arm.ry, arm.rz, arm.mx });
		Assert.Equal(50, dat.node[19].rx, 3); // relative: 40 + 10
		Assert.Equal(5, dat.node[5].rx, 3); // only the joints not defined before
	}
}
