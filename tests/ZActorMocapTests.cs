using System.IO;
using UnityEngine;
using Xunit;

public class ZActorMocapTests
{
	// positions are divided by the left leg's length (20); Hips is node 0, LeftHip node 10
	const string Bvh = @"HIERARCHY
ROOT Hips
{
	OFFSET 0 0 0
	CHANNELS 6 Xposition Yposition Zposition Zrotation Xrotation Yrotation
	JOINT LeftHip
	{
		OFFSET 0 -20.0 0
		CHANNELS 3 Zrotation Xrotation Yrotation
		End Site
		{
			OFFSET 0 -20 0
		}
	}
}
MOTION
Frames: 3
Frame Time: 0.5
0 40 0 0 0 170 10 20 30
20 60 20 0 10 -170 30 40 50
40 80 40 0 0 -150 50 60 70
";

	[Fact]
	public void LoadsBvhAndInterpolatesFrames()
	{
		PlayerLoop.Reset();
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(dir + "/Resources");
		File.WriteAllText(dir + "/Resources/walk.bvh", Bvh);
		Application.dataPath = dir;
		ZActorMocap db = new GameObject().AddComponent<ZActorMocap>();

		// -1 when the file is missing
		Assert.Equal(-1, db.Openmocap("none", "none.bvh"));
		// read alike where the decimal mark is a comma
		Script.InCommaCulture(() => Assert.Equal(0, db.Openmocap("walk", "walk.bvh")));
		int id = db.getMocapID("walk");
		Assert.Equal(3, db.getFrameCount(id));
		// 3 frames × 0.5 s = 1.5 s from the first frame to the end (-1)
		Assert.Equal(1.5f, db.getTotaltime(id, 0, -1), 4);

		// 50 nodes leave room for LeftHip at node 10
		ManData m = new ManData { node = new Node[50] };
		// halfway between frames 0 and 1; the root turns over 179 degrees there, so it keeps frame 0
		Assert.Equal(1, db.getMotiondata(id, ref m, 0.25f, 0, 3, false));
		// (0 + 20) / 2 / 20 = 0.5, (40 + 60) / 2 / 20 = 2.5
		Assert.Equal(new[] { 0.5f, 2.5f, 0.5f, 0, 170 }, new[] { m.node[0].mx, m.node[0].my, m.node[0].mz, m.node[0].rx, m.node[0].ry });
		// LeftHip halfway: x (20 + 40) / 2, y (30 + 50) / 2, z (10 + 30) / 2
		Assert.Equal(new[] { 30f, 40, 20 }, new[] { m.node[10].rx, m.node[10].ry, m.node[10].rz });

		// from frame 1, y relative to it
		Assert.Equal(1, db.getMotiondata(id, ref m, 0.25f, 1, 3, true));
		// x (20 + 40) / 2 - 20 = 10 and y (60 + 80) / 2 - 60 = 10, over 20 give 0.5; rx between 10
		// and 0 is 5, ry between -170 and -150 is -160
		Assert.Equal(new[] { 0.5f, 0.5f, 5, -160, 50 }, new[] { m.node[0].mx, m.node[0].my, m.node[0].rx, m.node[0].ry, m.node[10].rx });

		// past the end: the frame before `to`
		Assert.Equal(0, db.getMotiondata(id, ref m, 9, 0, 3, false));
		// frame 2: 40 / 20 = 2, 80 / 20 = 4; the call gives 0 past the end, 1 within
		Assert.Equal(new[] { 2f, 4, 60 }, new[] { m.node[0].mx, m.node[0].my, m.node[10].rx });
		// and y relative to the first frame with ydiff
		Assert.Equal(0, db.getMotiondata(id, ref m, 9, 0, 3, true));
		// (80 - 40) / 20 = 2
		Assert.Equal(2f, m.node[0].my);
		Directory.Delete(dir, true);
	}
}
