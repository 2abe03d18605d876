using UnityEngine;

// TVML character: its body, speech and motions
public class ZActor : MonoBehaviour
{
	public ManMove manmove;

	private const int NODE = (int)E_NODE.last + 1;
	private const float RATE = 180.0f; // degrees a second at speed 1

	// E_JOINT (TVML's joint names) to E_NODE
	private static readonly int[] JOINTNODE = { 0, 10, 11, 12, 14, 15, 16, 0, 1, 3, 4, 5, 7, 8, 9, 18, 19, 20, 21, 22, 23 };

	private ManData mandata;	// current pose: E_NODE order, degrees; the root (actor) in metres
	private Node[] frame;		// this frame's pose: mandata with the motions laid on it
	private Transform[] bone;
	private Quaternion[] rest;	// rest rotations of the bones
	private Vector3 lastpos;	// the root as last applied
	private Vector3 lastrot;
	private ZActorMocap mocapdb;
	private Node[] premocap;	// the pose before the motion
	private bool mocapback;		// the motion has ended: its joints go back to premocap

	private ZTts tts { get { return GetComponent<ZTts> (); } }
	private ZActorPose actorpose { get { return GetComponent<ZActorPose> (); } }
	private Modelinfo info { get { return GetComponent<Modelinfo> (); } }

	void Awake ()
	{
		mandata.node = new Node[NODE];
		frame = new Node[NODE];
		// lastpos and lastrot start at zero, so this takes the transform's starting place into the
		// root: a transform at (1, 0, 2) gives a root at (1, 0, 2).
		syncRoot ();
	}

	// bones by E_NODE; node 0 (hip) is the root, which moves the actor's transform
	void Start ()
	{
		Modelinfo m = info;
		string[] names = { m.bonename_hip, m.bonename_chest, m.bonename_lcollar, m.bonename_lshoulder, m.bonename_lelbow, m.bonename_lwrist,
			m.bonename_rcollar, m.bonename_rshoulder, m.bonename_relbow, m.bonename_rwrist, m.bonename_lhip, m.bonename_lknee, m.bonename_lankle, null,
			m.bonename_rhip, m.bonename_rknee, m.bonename_rankle, null, m.bonename_neck, m.bonename_head, m.bonename_jaw, m.bonename_leye, m.bonename_reye, null };
		bone = new Transform[NODE];
		rest = new Quaternion[NODE];
		foreach (Transform t in GetComponentsInChildren<Transform> ()) {
			int j = System.Array.IndexOf (names, t.name);
			// IndexOf gives -1 for names not listed and never matches the null slots; 0 (hip) is
			// left out because the root moves the transform, not a bone. Duplicate names go to the
			// first slot.
			if (j > 0) {
				bone[j] = t;
				rest[j] = t.localRotation;
			}
		}
	}

	void Update ()
	{
		syncRoot ();
		// motions that change the pose
		updateTurn ();
		updateSequencepose ();
		updatePose ();
		updateMocap ();
		updateWalk ();
		updateJump ();
		// motions laid on it for this frame
		System.Array.Copy (mandata.node, frame, NODE);
		updateTalk ();
		updateOpenmouth ();
		updateBow ();
		updateLook ();
		updateTumble ();
		updateGesture ();
		updateSwing ();
		updateShake ();
		apply ();
	}

	// the frame to the bones (relative to their rest) and the root to the transform
	private void apply ()
	{
		// from 1: node 0 goes to the transform below.
		for (int j = 1; j < NODE; j++) {
			if (bone[j] != null) {
				// angles are relative to the rest rotation: all zero gives the rest pose.
				bone[j].localRotation = rest[j] * Quaternion.Euler (frame[j].rx, frame[j].ry, frame[j].rz);
			}
		}
		transform.localPosition = new Vector3 (frame[0].mx, frame[0].my, frame[0].mz);
		transform.localEulerAngles = new Vector3 (frame[0].rx, frame[0].ry, frame[0].rz);
		// stored as read back rather than as set (rx -10 reads as 350), so syncRoot compares like
		// with like and sees no motion on the next frame.
		lastpos = transform.localPosition;
		lastrot = transform.localEulerAngles;
	}

	// the root follows what moved the transform (the scene, MoveObject)
	private void syncRoot ()
	{
		Vector3 p = transform.localPosition;
		Vector3 r = transform.localEulerAngles;
		// returns early when nothing but apply moved the transform, so the root does not pick up
		// rounding from reading the transform back.
		if (p == lastpos && r == lastrot) {
			return;
		}
		mandata.node[0].mx += p.x - lastpos.x;
		mandata.node[0].my += p.y - lastpos.y;
		mandata.node[0].mz += p.z - lastpos.z;
		// DeltaAngle because localEulerAngles read back in 0..360: lastrot.y 350 and r.y 10 add
		// 20, not -340.
		mandata.node[0].rx += Mathf.DeltaAngle (lastrot.x, r.x);
		mandata.node[0].ry += Mathf.DeltaAngle (lastrot.y, r.y);
		mandata.node[0].rz += Mathf.DeltaAngle (lastrot.z, r.z);
		lastpos = p;
		lastrot = r;
	}

	// lays a motion's angles on a node of this frame
	private void lay (E_NODE n, float rx, float ry, float rz)
	{
		frame[(int)n].rx += rx;
		frame[(int)n].ry += ry;
		frame[(int)n].rz += rz;
	}

	// degrees to move this frame at speed (0: at once)
	private float angleStep (float speed)
	{
		// 360 covers a whole turn in one frame. Example: speed 0.5 at 60 fps moves 1.5 degrees a
		// frame.
		return (speed > 0.0f) ? speed * RATE * Time.deltaTime : 360.0f;
	}

	// how far through a motion of 1 s at speed 1 this frame goes (0: at once)
	private float timeStep (float speed)
	{
		// speed 2 at 50 fps goes 0.04 a frame, the motion taking 0.5 s.
		return (speed > 0.0f) ? speed * Time.deltaTime : 1.0f;
	}

	// talk
	public void Talk (string text, float adjspeed)
	{
		manmove.talk.text = text;
		tts.Speak (text, adjspeed);
	}

	public void Setvoice (string voicetype, float speed, float level, float lpf)
	{
		tts.SetVoice (voicetype, speed, level, lpf);
	}

	// ZTts is not updated while paused: it would take the paused source for the speech's end
	public void pauseTTS ()
	{
		tts.enabled = false;
		tts.Pause ();
	}

	public void resumeTTS ()
	{
		tts.enabled = true;
		tts.Resume ();
	}

	public void stopTTS ()
	{
		tts.Stop ();
	}

	// lip sync: the jaw opens (lipsync_jaw in radians) and the head nods (degrees)
	private void updateTalk ()
	{
		Modelinfo m = info;
		manmove.talk.lipsync = tts.GetLipsync ();
		manmove.talk.jaw = 0.0f;
		if (m.lipsync_jaw_move) {
			manmove.talk.jaw = manmove.talk.lipsync * m.lipsync_jaw;
			if (Mathf.Abs (manmove.talk.jaw) > Mathf.Abs (m.lipsync_jaw_limit)) {
				// limited in size, keeping the sign; the limit is taken as a size whatever its
				// sign.
				manmove.talk.jaw = Mathf.Sign (manmove.talk.jaw) * Mathf.Abs (m.lipsync_jaw_limit);
			}
			// to degrees only after the limit, since lipsync_jaw and its limit are in radians.
			manmove.talk.jaw *= Mathf.Rad2Deg;
		}
		manmove.talk.head = Mathf.Clamp (manmove.talk.lipsync * m.lipsync_head, -m.lipsync_head_limit, m.lipsync_head_limit);
		lay (E_NODE.jaw, manmove.talk.jaw, 0.0f, 0.0f);
		lay (E_NODE.head, manmove.talk.head, 0.0f, 0.0f);
	}

	// placing
	public void Position (float x, float y, float z, float rx, float ry, float rz, float scale, string posture)
	{
		mandata.node[0].mx = x;
		mandata.node[0].my = y;
		mandata.node[0].mz = z;
		mandata.node[0].rx = rx;
		mandata.node[0].ry = ry;
		mandata.node[0].rz = rz;
		transform.localScale = Vector3.one * scale;
		int id = actorpose.getPoseID (posture);
		if (id >= 0) {
			actorpose.storePose (id, mandata);
			actorpose.Move (id, ref mandata, 1.0f);
		}
	}

	public void Visible (bool sw)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer> ()) {
			r.enabled = sw;
		}
	}

	// turn to heading d, the shorter way unless type is left or right
	public void Turn (float d, float speed, string type, string mode)
	{
		// shortest way is within -180..180. With ry 350 and d 10: shortest +20, right +20 (Repeat
		// of -340), left -340.
		float delta = Mathf.DeltaAngle (mandata.node[0].ry, d);
		if (type == "right") {
			delta = Mathf.Repeat (d - mandata.node[0].ry, 360.0f);
		} else if (type == "left") {
			delta = -Mathf.Repeat (mandata.node[0].ry - d, 360.0f);
		}
		manmove.turn.d = d;
		manmove.turn.dabs = delta;
		manmove.turn.speed = speed;
		manmove.turn.type = type;
		manmove.turn.mode = mode;
		manmove.turn.status = true;
	}

	private void updateTurn ()
	{
		if (!manmove.turn.status) {
			return;
		}
		float a = Mathf.MoveTowards (0.0f, manmove.turn.dabs, angleStep (manmove.turn.speed));
		mandata.node[0].ry += a;
		manmove.turn.dabs -= a;
		// MoveTowards returns dabs itself once it is within the step, so dabs comes to exactly 0;
		// ry is then set to d so that the summed steps leave no error.
		if (manmove.turn.dabs == 0.0f) {
			mandata.node[0].ry = manmove.turn.d;
			manmove.turn.status = false;
		}
	}

	// bow: chest and head bend forward by level and come back up (one bow a second at speed 1)
	public void Bow (float speed, float level, string type)
	{
		manmove.bow.speed = speed;
		manmove.bow.level = level;
		manmove.bow.type = type;
		manmove.bow.ff = 0.0f;
		manmove.bow.status = true;
	}

	private void updateBow ()
	{
		if (!manmove.bow.status) {
			return;
		}
		manmove.bow.kk = timeStep (manmove.bow.speed);
		manmove.bow.ff = Mathf.Min (manmove.bow.ff + manmove.bow.kk, 1.0f);
		manmove.bow.status = manmove.bow.ff < 1.0f;
		// up and back down: level 30 gives chest 30 and head 15 at ff 0.5, 0 at ff 1.
		float s = manmove.bow.level * Mathf.Sin (Mathf.PI * manmove.bow.ff);
		manmove.bow.chest.rx = s;
		manmove.bow.head.rx = s * 0.5f;
		lay (E_NODE.chest, manmove.bow.chest.rx, 0.0f, 0.0f);
		lay (E_NODE.head, manmove.bow.head.rx, 0.0f, 0.0f);
	}

	// look at an object (its head if it is an actor); keeps following it while track is on
	public void Look (GameObject target, SLook looking)
	{
		looking.target = target;
		// wait is taken from the current look, not from looking, so replacing manmove.look keeps
		// it.
		looking.wait = manmove.look.wait;
		looking.firsttime = true;
		looking.status = true;
		manmove.look = looking;
		// look and gaze turn each other off.
		manmove.gaze.status = false;
	}

	public void Gaze (float rx, float ry, float rz)
	{
		Gaze (rx, ry, rz, manmove.gaze);
	}

	public void Gaze (float rx, float ry, float rz, SGaze gazing)
	{
		gazing.rx = rx;
		gazing.ry = ry;
		gazing.rz = rz;
		gazing.wait = manmove.gaze.wait;
		gazing.status = true;
		manmove.gaze = gazing;
		manmove.look.status = false;
	}

	// look and gaze: the head takes most of the angle, the eyes the rest
	private void updateLook ()
	{
		Vector3 to = new Vector3 (manmove.gaze.rx, manmove.gaze.ry, manmove.gaze.rz);
		float speed = manmove.gaze.speed;
		if (manmove.look.status) {
			Transform t = manmove.look.target.transform;
			ZActor other = t.GetComponent<ZActor> ();
			if (other != null && other.bone != null && other.bone[(int)E_NODE.head] != null) {
				t = other.bone[(int)E_NODE.head];
			}
			Transform from = (bone[(int)E_NODE.head] != null) ? bone[(int)E_NODE.head] : transform;
			Vector3 d = transform.InverseTransformDirection (t.position - from.position);
			// angles in the actor's frame, not the head's: straight ahead gives (0, 0), to its
			// right ry 90, 1 m up and 1 m ahead rx -45.
			to = new Vector3 (-Mathf.Atan2 (d.y, new Vector2 (d.x, d.z).magnitude), Mathf.Atan2 (d.x, d.z), 0.0f) * Mathf.Rad2Deg;
			speed = manmove.look.speed;
		}
		if (manmove.look.status || manmove.gaze.status) {
			float step = angleStep (speed);
			manmove.watch.rx = Mathf.MoveTowards (manmove.watch.rx, to.x, step);
			manmove.watch.ry = Mathf.MoveTowards (manmove.watch.ry, to.y, step);
			manmove.watch.rz = Mathf.MoveTowards (manmove.watch.rz, to.z, step);
			// exact equality holds since MoveTowards lands on its target.
			if (new Vector3 (manmove.watch.rx, manmove.watch.ry, manmove.watch.rz) == to) {
				manmove.look.firsttime = false;
				// with track on, look stays on to follow the target; firsttime false ends IsLook
				// all the same.
				manmove.look.status &= manmove.look.track;
				manmove.gaze.status = false;
			}
		}
		// watch is laid every frame, so head and eyes hold their last direction after look or gaze
		// ends.
		lay (E_NODE.head, manmove.watch.rx * 0.8f, manmove.watch.ry * 0.8f, manmove.watch.rz * 0.8f);
		lay (E_NODE.leye, manmove.watch.rx * 0.2f, manmove.watch.ry * 0.2f, 0.0f);
		lay (E_NODE.reye, manmove.watch.rx * 0.2f, manmove.watch.ry * 0.2f, 0.0f);
	}

	// open the jaw by degree (openmouth_degree radians at degree 1), close it at off
	public void Openmouth (bool sw, float degree, float speed)
	{
		manmove.openmouth.degree = sw ? -degree * info.openmouth_degree * Mathf.Rad2Deg : 0.0f;
		manmove.openmouth.speed = speed;
		manmove.openmouth.status = true;
	}

	private void updateOpenmouth ()
	{
		if (manmove.openmouth.status) {
			manmove.openmouth.jaw = Mathf.MoveTowards (manmove.openmouth.jaw, manmove.openmouth.degree, angleStep (manmove.openmouth.speed));
			manmove.openmouth.status = manmove.openmouth.jaw != manmove.openmouth.degree;
		}
		// laid every frame, so the jaw stays open once it gets there.
		lay (E_NODE.jaw, manmove.openmouth.jaw, 0.0f, 0.0f);
	}

	// poses through ZActorPose; speed as its Move (servo), MoveUniform and MoveGravity take it
	public void Pose (string posture, float speed, string type)
	{
		int id = actorpose.getPoseID (posture);
		if (id < 0) {
			return;
		}
		manmove.pose.posetype = posture;
		manmove.sequencepose.status = false;
		playPose (id, speed, type);
	}

	public void Definepose (string posture, string joint, float rx, float ry, float rz, float mx, float my, float mz, int rxkind, int rykind, int rzkind, int mxkind, int mykind, int mzkind, bool r)
	{
		ZActorPose p = actorpose;
		int id = p.getPoseID (posture);
		if (id < 0) {
			id = p.makePoseID (posture);
		}
		p.addData (id, joint, rx, ry, rz, mx, my, mz, rxkind, rykind, rzkind, mxkind, mykind, mzkind, mandata, r);
	}

	// speed scales the speeds of its poses
	public void Sequencepose (string seqposture, float speed)
	{
		int id = actorpose.getSequenceposeID (seqposture);
		if (id < 0) {
			return;
		}
		manmove.sequencepose.sequenceposeid = id;
		manmove.sequencepose.speed = speed;
		manmove.sequencepose.num = 0;
		manmove.sequencepose.status = true;
		manmove.pose.status = false;
		manmove.pose.wait = false;	// its poses hold the script through its own wait
	}

	public void Definesequencepose (string seqposture, string posture, float speed, string type)
	{
		ZActorPose p = actorpose;
		int pid = p.getPoseID (posture);
		if (pid < 0) {
			return;
		}
		int id = p.getSequenceposeID (seqposture);
		if (id < 0) {
			id = p.makeSequenceposeID (seqposture);
		}
		p.addSequenceposeData (id, pid, speed, type);
	}

	private void playPose (int id, float speed, string type)
	{
		manmove.pose.poseid = id;
		manmove.pose.speed = speed;
		manmove.pose.type = type;
		manmove.pose.status = true;
		actorpose.storePose (id, mandata);
		if (type == "uniform") {
			actorpose.initMoveUniform (id, mandata, speed);
			actorpose.initMoveUniformRootNode (id, mandata.node[0], speed);
		} else if (type == "gravity") {
			actorpose.initMoveGravity (id, mandata, speed);
			actorpose.initMoveGravityRootNode (id, mandata.node[0], speed);
		}
	}

	private void updatePose ()
	{
		if (!manmove.pose.status) {
			return;
		}
		// the root (node 0) moves as the joints do; the pose is done when both are
		int id = manmove.pose.poseid;
		float speed = manmove.pose.speed;
		bool root;
		if (manmove.pose.type == "uniform") {
			root = actorpose.MoveUniformRootNode (id, ref mandata.node[0], speed);
			manmove.pose.status = actorpose.MoveUniform (id, ref mandata, speed);
		} else if (manmove.pose.type == "gravity") {
			root = actorpose.MoveGravityRootNode (id, ref mandata.node[0], speed);
			manmove.pose.status = actorpose.MoveGravity (id, ref mandata, speed);
		} else {
			// a servo speed of 0 or less moves at 1.
			speed = (speed > 0.0f) ? speed : 1.0f;
			root = actorpose.MoveRootNode (id, ref mandata.node[0], speed);
			manmove.pose.status = actorpose.Move (id, ref mandata, speed);
		}
		// both Move calls always run, the root first into its own variable, so the joints still
		// move on frames when the root is done (an || would skip them); the pose is on while
		// either one moves.
		manmove.pose.status |= root;
	}

	// the next pose of the sequence when the last one is reached
	private void updateSequencepose ()
	{
		if (!manmove.sequencepose.status || manmove.pose.status) {
			return;
		}
		ZActorPose p = actorpose;
		int id = manmove.sequencepose.sequenceposeid;
		// n is the entry to play now, num the next one; an empty sequence ends on its first frame.
		int n = manmove.sequencepose.num++;
		if (n >= p.getNumberofdataFromSequencepose (id)) {
			manmove.sequencepose.status = false;
			return;
		}
		playPose (p.getPoseidFromSequencepose (id, n), p.getPosespeedFromSequencepose (id, n) * manmove.sequencepose.speed, p.getPosetypeFromSequencepose (id, n));
	}

	// motion capture: jointignored names TVML joints (E_JOINT)
	public void Mocap (ZActorMocap mocapdb, string motion, float preresettime, float resettime, string stopmode, float yscale, float xzscale, float speed, int repeat, int from, int to, bool ydiff, string jointignored)
	{
		int id = mocapdb.getMocapID (motion);
		if (id < 0) {
			return;
		}
		this.mocapdb = mocapdb;
		int count = mocapdb.getFrameCount (id);
		manmove.mocap.id = id;
		manmove.mocap.yscale = yscale;
		manmove.mocap.xzscale = xzscale;
		manmove.mocap.speed = speed;
		manmove.mocap.repeat = repeat;
		manmove.mocap.from = Mathf.Clamp (from, 0, count - 1);
		// to below 0 or beyond the frames means the last frame.
		manmove.mocap.to = (to < 0 || to > count) ? count : to;
		manmove.mocap.ydiff = ydiff;
		manmove.mocap.preresettime = preresettime;
		manmove.mocap.resettime = resettime;
		manmove.mocap.timer = 0.0f;
		// the pose before the motion, for blending in and back.
		premocap = (Node[])mandata.node.Clone ();
		mocapback = false;
		manmove.mocap.mdat.node = new Node[NODE];
		manmove.mocap.jointignored = new bool[NODE];
		// names split on space, comma and plus; names not in E_JOINT (empty ones among them) are
		// skipped.
		foreach (string s in jointignored.Split (' ', ',', '+')) {
			if (System.Enum.IsDefined (typeof (E_JOINT), s)) {
				manmove.mocap.jointignored[JOINTNODE[(int)System.Enum.Parse (typeof (E_JOINT), s)]] = true;
			}
		}
		manmove.mocap.status = true;
		startMocap ();
	}

	// the motion starts from where the actor stands
	private void startMocap ()
	{
		manmove.mocap.t = 0.0f;
		manmove.mocap.prehx = mandata.node[0].mx;
		manmove.mocap.prehy = mandata.node[0].my;
		manmove.mocap.prehz = mandata.node[0].mz;
		manmove.mocap.rystart = mandata.node[0].ry;
		mocapdb.getMotiondata (manmove.mocap.id, ref manmove.mocap.mdat, 0.0f, manmove.mocap.from, manmove.mocap.to, manmove.mocap.ydiff);
		// ry0, the first frame's heading, is what dy turns to rystart.
		manmove.mocap.ry0 = manmove.mocap.mdat.node[0].ry;
	}

	// the root's motion is in hip heights (initpose_hiplevel); in preresettime the pose before the motion goes into
	// its first frame, in resettime the joints go from its last frame back to that pose, the root staying
	private void updateMocap ()
	{
		if (!manmove.mocap.status) {
			return;
		}
		float k = 1.0f;	// how far through preresettime or resettime
		// while preresettime runs, t stays at 0, so the first frame is held while it blends in
		// from premocap; the division only happens with a positive time, since timer < 0 is never
		// true and mocapback needs resettime > 0.
		if (mocapback || manmove.mocap.timer < manmove.mocap.preresettime) {
			manmove.mocap.timer += Time.deltaTime;
			k = Mathf.Min (manmove.mocap.timer / (mocapback ? manmove.mocap.resettime : manmove.mocap.preresettime), 1.0f);
		} else {
			manmove.mocap.t += Time.deltaTime * manmove.mocap.speed;
		}
		int more = mocapdb.getMotiondata (manmove.mocap.id, ref manmove.mocap.mdat, manmove.mocap.t, manmove.mocap.from, manmove.mocap.to, manmove.mocap.ydiff);
		Node[] d = manmove.mocap.mdat.node;
		bool[] ignored = manmove.mocap.jointignored;
		for (int j = 1; j < NODE; j++) {
			if (!ignored[j]) {
				mandata.node[j].rx = d[j].rx;
				mandata.node[j].ry = d[j].ry;
				mandata.node[j].rz = d[j].rz;
			}
		}
		if (!ignored[0] && !mocapback) {
			float h = info.initpose_hiplevel;
			float dy = manmove.mocap.rystart - manmove.mocap.ry0;
			// the motion is turned by dy so its first frame faces rystart. With rystart 90 and ry0
			// 30, dy is 60; with h 0.9 and xzscale 1, a move of 2 goes 1.8 m.
			Vector3 v = Quaternion.Euler (0.0f, dy, 0.0f) * new Vector3 (d[0].mx, 0.0f, d[0].mz) * (h * manmove.mocap.xzscale);
			mandata.node[0].mx = manmove.mocap.prehx + v.x;
			// my is in hip heights, 1 being standing, so d.my 1 at yscale 1 leaves the root at
			// prehy; with ydiff the 1 is not taken off.
			mandata.node[0].my = manmove.mocap.prehy + (d[0].my * manmove.mocap.yscale - (manmove.mocap.ydiff ? 0.0f : 1.0f)) * h;
			mandata.node[0].mz = manmove.mocap.prehz + v.z;
			mandata.node[0].rx = d[0].rx;
			mandata.node[0].ry = d[0].ry + dy;
			mandata.node[0].rz = d[0].rz;
		}
		// w is the weight of the motion against premocap: k going in, 1 - k going back, so at the
		// end of resettime it is premocap alone.
		float w = mocapback ? 1.0f - k : k;
		// root (j 0) is left out going back, so it stays where the motion put it; the loop ends at
		// once when w is 1, as nothing is blended then.
		for (int j = mocapback ? 1 : 0; j < NODE && w < 1.0f; j++) {
			if (!ignored[j]) {
				mandata.node[j] = lerp (premocap[j], mandata.node[j], w);
			}
		}
		if (mocapback) {
			manmove.mocap.status = k < 1.0f;
		} else if (more == 0) {
			// repeat counts plays: 1 or less plays once; a repeat starts again from where the last
			// play left the root.
			if (--manmove.mocap.repeat > 0) {
				startMocap ();
			} else {
				manmove.mocap.timer = 0.0f;
				mocapback = manmove.mocap.resettime > 0.0f;
				manmove.mocap.status = mocapback;
			}
		}
	}

	// a node from a (k 0) to b (k 1), its angles the shorter way
	private static Node lerp (Node a, Node b, float k)
	{
		b.rx = a.rx + Mathf.DeltaAngle (a.rx, b.rx) * k;
		b.ry = a.ry + Mathf.DeltaAngle (a.ry, b.ry) * k;
		b.rz = a.rz + Mathf.DeltaAngle (a.rz, b.rz) * k;
		b.mx = Mathf.Lerp (a.mx, b.mx, k);
		b.my = Mathf.Lerp (a.my, b.my, k);
		b.mz = Mathf.Lerp (a.mz, b.mz, k);
		return b;
	}

	// locomotion: walk turns toward (x, z), then walks there; by steps it goes forward, or back (step < 0), facing the way it faces
	public void Walk (int step, float speed, float stride, float raise, float updown, float bodyswing, float armswing, float headswing, float waistlevel, bool s, bool r, bool ud, bool bs, bool as_a, bool hs, bool ws)
	{
		float l = s ? info.walk_stride : stride;
		Vector3 v = Quaternion.Euler (0.0f, mandata.node[0].ry, 0.0f) * Vector3.forward * (step * l);
		steps (v, l, E_SMACHINE_LEGMOVE.LEFT, speed, raise, updown, bodyswing, armswing, headswing, waistlevel, r, ud, ws);
		manmove.walk.status = true;
	}

	public void Walk (float x, float z, float speed, float stride, float raise, float updown, float bodyswing, float armswing, float headswing, float waistlevel, bool s, bool r, bool ud, bool bs, bool as_a, bool hs, bool ws)
	{
		Vector3 v = new Vector3 (x - mandata.node[0].mx, 0.0f, z - mandata.node[0].mz);
		// turns the shorter way first; updateWalk holds the steps until the turn is done.
		Turn (Mathf.Atan2 (v.x, v.z) * Mathf.Rad2Deg, speed, string.Empty, string.Empty);
		manmove.turn.wait = false;	// the walk's own wait holds the script
		steps (v, s ? info.walk_stride : stride, E_SMACHINE_LEGMOVE.LEFT, speed, raise, updown, bodyswing, armswing, headswing, waistlevel, r, ud, ws);
		manmove.walk.status = true;
	}

	// by (x, z) in its own frame without turning; the leg of type leads, else the one on the side it goes
	public void Step (float x, float y, float z, float speed, float raise, string type, float updown, float bodyswing, float armswing, float headswing, float waistlevel, bool r, bool ud, bool bs, bool as_a, bool hs, bool ws)
	{
		Vector3 v = Quaternion.Euler (0.0f, mandata.node[0].ry, 0.0f) * new Vector3 (x, 0.0f, z);
		// right when type says so, or when type is not left and x > 0; else left.
		E_SMACHINE_LEGMOVE lead = (type == "right" || type != "left" && x > 0.0f) ? E_SMACHINE_LEGMOVE.RIGHT : E_SMACHINE_LEGMOVE.LEFT;
		steps (v, info.walk_stride, lead, speed, raise, updown, bodyswing, armswing, headswing, waistlevel, r, ud, ws);
		manmove.step.status = true;
	}

	// walk and step go by v (world) in steps of about stride: a half step first, then whole ones, and a half step bringing the feet together
	private void steps (Vector3 v, float stride, E_SMACHINE_LEGMOVE lead, float speed, float raise, float updown, float bodyswing, float armswing, float headswing, float waistlevel, bool r, bool ud, bool ws)
	{
		Modelinfo m = info;
		// with the half steps first and last, the hips go 0.5 + (n - 1) + 0.5 = n steps, so all of
		// v. Example: step 3 gives n 3, a half step, two whole ones and a half step. Very short
		// moves still take one step (0.2 m at stride 0.6 rounds to 0, so 1).
		int n = Mathf.Max (1, Mathf.RoundToInt (v.magnitude / stride));
		SMachine sm = manmove.smachine;
		sm.state = E_SMACHINE_STATE.STARTWALKING;
		sm.legmove = lead;
		sm.numstep = n - 1;
		sm.t = 0.0f;
		sm.xstep = v.x / n;
		sm.zstep = v.z / n;
		sm.prehx = mandata.node[0].mx;
		sm.prehz = mandata.node[0].mz;
		sm.preglevel = mandata.node[0].my;
		sm.speed = speed;
		sm.raise = r ? m.walk_raise : raise;
		sm.updown = ud ? m.walk_updown : updown;
		sm.bodyswing = bodyswing;
		sm.armswing = armswing;
		sm.headswing = headswing;
		sm.waistlevel = ws ? m.walk_waistlevel : waistlevel;
		manmove.smachine = sm;
	}

	// a walk stops at its next step, feet together
	public void Stop ()
	{
		// set only while walking or stepping.
		manmove.stop.status = manmove.walk.status || manmove.step.status;
	}

	// the hips down to hiplevel and shifted by hipposition, the feet staying
	public void Sit (float speed, float hiplevel, float hipposition, bool hl, bool hp)
	{
		// the start point is kept while already sitting, so a second Sit moves from the same
		// place.
		if (manmove.smachine.state != E_SMACHINE_STATE.SITTING) {
			manmove.smachine.state = E_SMACHINE_STATE.SITTING;
			manmove.smachine.t = 0.0f;
			manmove.smachine.prehx = mandata.node[0].mx;
			manmove.smachine.prehz = mandata.node[0].mz;
			manmove.smachine.preglevel = mandata.node[0].my;
		}
		manmove.sit.speed = speed;
		manmove.sit.hiplevel = hl ? info.sit_hiplevel : hiplevel;
		manmove.sit.hipposition = hp ? info.sit_hipposition : hipposition;
		manmove.sit.status = true;
		manmove.stand.status = false;
	}

	public void Stand (float speed)
	{
		manmove.stand.speed = speed;
		// on only when sitting.
		manmove.stand.status = manmove.smachine.state == E_SMACHINE_STATE.SITTING;
		manmove.sit.status = false;
	}

	// to (x, y, z) on a parabola height high, ending at heading d after spin turns, in 1 s at speed 1;
	// mode dxz: x and z are from where it stands, dy: y is
	public void Jump (float x, float y, float z, float d, float height, float speed, float spin, string mode)
	{
		Node root = mandata.node[0];
		manmove.jump.fromx = root.mx;
		manmove.jump.fromy = root.my;
		manmove.jump.fromz = root.mz;
		manmove.jump.fromd = root.ry;
		manmove.jump.x = (mode == "dxz") ? root.mx + x : x;
		manmove.jump.y = (mode == "dy") ? root.my + y : y;
		manmove.jump.z = (mode == "dxz") ? root.mz + z : z;
		manmove.jump.d = d;
		manmove.jump.height = height;
		manmove.jump.speed = speed;
		manmove.jump.spin = spin;
		manmove.jump.status = true;
		manmove.smachine.state = E_SMACHINE_STATE.JUMPING;
		manmove.smachine.t = 0.0f;
	}

	// the whole body tilts about the feet
	public void Tumble (float rx, float rz, float speed)
	{
		manmove.tumble.rx = rx;
		manmove.tumble.rz = rz;
		manmove.tumble.speed = speed;
		manmove.tumble.status = true;
	}

	// sitting and standing (t: how far seated), then the steps of walk and step (t: through the step)
	private void updateWalk ()
	{
		Modelinfo m = info;
		SMachine sm = manmove.smachine;
		Node root = mandata.node[0];
		if (manmove.sit.status || manmove.stand.status) {
			float speed = manmove.sit.status ? manmove.sit.speed : manmove.stand.speed;
			sm.t = Mathf.MoveTowards (sm.t, manmove.sit.status ? 1.0f : 0.0f, timeStep (speed));
			float h = sm.t * (manmove.sit.hiplevel - m.initpose_hiplevel);
			float p = sm.t * manmove.sit.hipposition;
			Vector3 shift = Quaternion.Euler (0.0f, root.ry, 0.0f) * Vector3.forward * p;
			root.mx = sm.prehx + shift.x;
			root.my = sm.preglevel + h;
			root.mz = sm.prehz + shift.z;
			// the ankles are put back by p so the feet stay where they are while the hips shift.
			leg (E_NODE.lhip, 0.0f, 0.0f, -p, h);
			leg (E_NODE.rhip, 0.0f, 0.0f, -p, h);
			manmove.sit.status &= sm.t < 1.0f;
			manmove.stand.status &= sm.t > 0.0f;
			sm.state = (sm.t > 0.0f) ? E_SMACHINE_STATE.SITTING : E_SMACHINE_STATE.IDLING;
		} else if ((manmove.walk.status || manmove.step.status) && !manmove.turn.status) {
			// a step in 0.5 s at speed 1; the hips go half a step in the first and last ones
			sm.t = Mathf.Min (sm.t + sm.speed * 2.0f * Time.deltaTime, 1.0f);
			bool first = sm.state == E_SMACHINE_STATE.STARTWALKING;
			float f = (sm.state == E_SMACHINE_STATE.WALKING) ? 1.0f : 0.5f;
			float up = Mathf.Sin (Mathf.PI * sm.t);
			// the change of waist level fades in over the first step and out over the last, and
			// stays whole while walking.
			float h = (sm.waistlevel - m.walk_waistlevel) * ((f == 1.0f) ? 1.0f : (first ? sm.t : 1.0f - sm.t)) + sm.updown * up;
			root.mx = sm.prehx + sm.xstep * f * sm.t;
			root.my = sm.preglevel + h;
			root.mz = sm.prehz + sm.zstep * f * sm.t;
			// the standing foot q steps ahead of the hips, the swinging one as far behind
			float q = (first ? 0.0f : 0.5f) - f * sm.t;
			Vector3 o = Quaternion.Euler (0.0f, -root.ry, 0.0f) * new Vector3 (sm.xstep, 0.0f, sm.zstep) * q;
			bool left = sm.legmove == E_SMACHINE_LEGMOVE.LEFT;
			leg (left ? E_NODE.lhip : E_NODE.rhip, -o.x, sm.raise * up, -o.z, h);
			leg (left ? E_NODE.rhip : E_NODE.lhip, o.x, 0.0f, o.z, h);
			// the left foot ahead (1) or behind (-1): the arms and body swing against it, the head back
			float a = left ? -2.0f * q : 2.0f * q;
			sway (E_NODE.chest, ref sm.chest, -sm.bodyswing * a);
			sway (E_NODE.lshoulder, ref sm.lshoulder, -sm.armswing * a);
			sway (E_NODE.rshoulder, ref sm.rshoulder, -sm.armswing * a);
			sway (E_NODE.head, ref sm.head, sm.headswing * a);
			if (sm.t == 1.0f) {
				sm.prehx += sm.xstep * f;
				sm.prehz += sm.zstep * f;
				sm.t = 0.0f;
				sm.legmove = left ? E_SMACHINE_LEGMOVE.RIGHT : E_SMACHINE_LEGMOVE.LEFT;
				if (sm.state == E_SMACHINE_STATE.STOPWALKING) {
					sm.state = E_SMACHINE_STATE.IDLING;
					manmove.walk.status = manmove.step.status = manmove.stop.status = false;
				} else {
					// numstep is checked before it drops, so numstep n - 1 gives n - 1 whole
					// steps; a Stop cuts to the closing half step.
					sm.state = (sm.numstep-- > 0 && !manmove.stop.status) ? E_SMACHINE_STATE.WALKING : E_SMACHINE_STATE.STOPWALKING;
				}
			}
		}
		manmove.smachine = sm;
		mandata.node[0] = root;
	}

	// the angles of a leg (its hip node, knee, ankle) that put the ankle at (x, z) from the hip joint and y up,
	// the hips h above standing; the foot stays flat
	private void leg (E_NODE hip, float x, float y, float z, float h)
	{
		float a = info.length_legUpper;
		float b = info.length_legLower;
		// the hip joint's height above the ankle: a + b when standing flat (h 0, y 0); a lower h
		// shortens it and the knee bends.
		float v = a + b + h - y;
		float roll = Mathf.Atan2 (x, v);
		v = Mathf.Sqrt (v * v + x * x);
		// distance capped at a + b so an ankle out of reach leaves the leg straight; the Clamps
		// keep rounding from taking Acos outside -1..1.
		float d = Mathf.Min (Mathf.Sqrt (v * v + z * z), a + b);
		// law of cosines: at d = a + b the cosine is -1, acos gives PI and the knee 0.
		float knee = Mathf.PI - Mathf.Acos (Mathf.Clamp ((a * a + b * b - d * d) / (2.0f * a * b), -1.0f, 1.0f));
		float thigh = Mathf.Atan2 (z, v) + Mathf.Acos (Mathf.Clamp ((a * a + d * d - b * b) / (2.0f * a * d), -1.0f, 1.0f));
		int i = (int)hip;
		mandata.node[i].rx = -thigh * Mathf.Rad2Deg;
		mandata.node[i].rz = roll * Mathf.Rad2Deg;
		mandata.node[i + 1].rx = knee * Mathf.Rad2Deg;
		// ankle takes thigh - knee so the foot stays flat; nodes hip, knee, ankle must stay
		// consecutive in E_NODE.
		mandata.node[i + 2].rx = (thigh - knee) * Mathf.Rad2Deg;
		mandata.node[i + 2].rz = -roll * Mathf.Rad2Deg;
	}

	// the walk's turn of a node: last holds it, so the pose keeps what else set
	private void sway (E_NODE n, ref Node last, float ry)
	{
		// only the change from last is added, so a ry set on the node by a pose or motion capture
		// is kept under the swing.
		mandata.node[(int)n].ry += ry - last.ry;
		last.ry = ry;
	}

	private void updateJump ()
	{
		if (!manmove.jump.status) {
			return;
		}
		SJump j = manmove.jump;
		float u = Mathf.Min (manmove.smachine.t + timeStep (j.speed), 1.0f);
		mandata.node[0].mx = Mathf.Lerp (j.fromx, j.x, u);
		// 4 h u (1 - u) peaks at height when u is 0.5: height 0.5 adds 0.5 m in the middle.
		mandata.node[0].my = Mathf.Lerp (j.fromy, j.y, u) + 4.0f * j.height * u * (1.0f - u);
		mandata.node[0].mz = Mathf.Lerp (j.fromz, j.z, u);
		// spin adds whole turns to the shorter way: fromd 0, d 90, spin 1 turns 450.
		mandata.node[0].ry = j.fromd + (Mathf.DeltaAngle (j.fromd, j.d) + 360.0f * j.spin) * u;
		// smachine.t carries the jump's progress and goes back to 0 at the end.
		manmove.smachine.t = (u < 1.0f) ? u : 0.0f;
		manmove.jump.status = u < 1.0f;
		if (u == 1.0f) {
			manmove.smachine.state = E_SMACHINE_STATE.IDLING;
		}
	}

	private void updateTumble ()
	{
		if (manmove.tumble.status) {
			float step = angleStep (manmove.tumble.speed);
			manmove.tumble.root.rx = Mathf.MoveTowards (manmove.tumble.root.rx, manmove.tumble.rx, step);
			manmove.tumble.root.rz = Mathf.MoveTowards (manmove.tumble.root.rz, manmove.tumble.rz, step);
			manmove.tumble.status = manmove.tumble.root.rx != manmove.tumble.rx || manmove.tumble.root.rz != manmove.tumble.rz;
		}
		// laid every frame, so the tilt holds once reached.
		lay (E_NODE.hip, manmove.tumble.root.rx, 0.0f, manmove.tumble.root.rz);
	}

	// gestures: while on and while the actor talks, the head nods on the stresses (peaks of the lip sync)
	// and the arms come forward and back; at degree 1 a nod of 10 degrees and arms of 20, at speed 1 a nod in 0.4 s and arms once a second
	public void Gesture (bool sw, string type, float speed, float degree)
	{
		manmove.gesture.status = sw;
		manmove.gesture.type = type;
		manmove.gesture.speed = speed;
		manmove.gesture.degree = degree;
	}

	// while on, gestures of type (else stress and arm) at speed and degree 1 whenever the actor talks
	public void Autogesture (bool sw, string type)
	{
		manmove.autogesture.status = sw;
		manmove.autogesture.type = type;
	}

	// the body (type neck: the neck alone, the body's angle as it is) sways sideways by degree, once in 4 s at speed 1
	public void Swing (bool sw, float speed, float degree, string type)
	{
		manmove.swing.sw = sw;
		if (sw) {
			manmove.swing.speed = speed;
			manmove.swing.degree = degree;
			manmove.swing.type = type;
			manmove.swing.status = true;
		}
	}

	// the chest and head tremble by degree
	public void Shake (bool sw, float degree)
	{
		manmove.shake.degree = degree;
		manmove.shake.status = sw;
	}

	// a nod or the arms under way end after the talk or the gesture does
	private void updateGesture ()
	{
		SGesture g = manmove.gesture;
		g.talking = (g.status || manmove.autogesture.status) && IsTalk ();
		if (g.talking) {
			string type = g.status ? g.type : manmove.autogesture.type;
			float degree = g.status ? g.degree : 1.0f;
			g.speedstress = g.status ? g.speed : 1.0f;
			// an empty type gives both the nod and the arms.
			g.degreestress = (type == string.Empty || type.Contains ("stress")) ? 10.0f * degree : 0.0f;
			g.degreearm1 = (type == string.Empty || type.Contains ("arm")) ? 20.0f * degree : 0.0f;
		}
		float k = g.speedstress * Time.deltaTime;
		// a nod (t1 from 0 to 1) starts on a peak of the lip sync (t4 its last level, dstress its last rise)
		float l = manmove.talk.lipsync;
		// a nod starts when the lip sync falls just after a rise (a peak) and goes on until t1
		// wraps, even if talking has stopped.
		if (g.t1 > 0.0f || (g.talking && l < g.t4 && g.dstress > 0.0f)) {
			// 2.5 makes a nod 0.4 s at speed 1.
			g.t1 += 2.5f * k;
			if (g.t1 >= 1.0f) {
				g.t1 = 0.0f;
			}
		}
		g.dstress = l - g.t4;
		g.t4 = l;
		// the arms: t2 fades them in and out, t3 is their phase
		g.t2 = Mathf.MoveTowards (g.t2, g.talking ? 1.0f : 0.0f, 2.0f * k);
		g.t3 = (g.t2 > 0.0f) ? Mathf.Repeat (g.t3 + k, 1.0f) : 0.0f;
		// (1 - cos) / 2 runs 0..1, so the arms go from 0 to degreearm1 and back.
		float a = g.degreearm1 * g.t2 * (1.0f - Mathf.Cos (2.0f * Mathf.PI * g.t3)) * 0.5f;
		manmove.gesture = g;
		lay (E_NODE.head, g.degreestress * Mathf.Sin (Mathf.PI * g.t1), 0.0f, 0.0f);
		lay (E_NODE.lshoulder, 0.0f, a, 0.0f);
		lay (E_NODE.rshoulder, 0.0f, -a, 0.0f);
		lay (E_NODE.lelbow, 0.0f, 1.5f * a, 0.0f);
		lay (E_NODE.relbow, 0.0f, -1.5f * a, 0.0f);
	}

	// at off the sway goes on to the middle (t1 its phase)
	private void updateSwing ()
	{
		if (!manmove.swing.status) {
			return;
		}
		float t = Mathf.Repeat (manmove.swing.t1 + 0.25f * manmove.swing.speed * Time.deltaTime, 1.0f);
		// at off it waits for t to cross a half (0.5 or the wrap to 0), where the sine is 0, so
		// the sway ends in the middle.
		if (!manmove.swing.sw && Mathf.Floor (2.0f * t) != Mathf.Floor (2.0f * manmove.swing.t1)) {
			manmove.swing.t1 = 0.0f;
			manmove.swing.status = false;
			return;
		}
		manmove.swing.t1 = t;
		lay ((manmove.swing.type == "neck") ? E_NODE.neck : E_NODE.hip, 0.0f, 0.0f, manmove.swing.degree * Mathf.Sin (2.0f * Mathf.PI * t));
	}

	private void updateShake ()
	{
		if (!manmove.shake.status) {
			return;
		}
		// 7 and 11 times a second, so chest and head do not move together.
		float t = 2.0f * Mathf.PI * Time.time;
		lay (E_NODE.chest, 0.0f, 0.0f, manmove.shake.degree * Mathf.Sin (7.0f * t));
		lay (E_NODE.head, manmove.shake.degree * Mathf.Sin (11.0f * t), 0.0f, 0.0f);
	}

	// queries
	public bool IsTalk ()
	{
		return tts.IsSpeak ();
	}

	public bool IsWalk ()
	{
		return manmove.walk.status;
	}

	public bool IsStep ()
	{
		return manmove.step.status;
	}

	public bool IsStop ()
	{
		return manmove.stop.status;
	}

	public bool IsSit ()
	{
		return manmove.sit.status;
	}

	public bool IsStand ()
	{
		return manmove.stand.status;
	}

	public bool IsTurn ()
	{
		return manmove.turn.status;
	}

	public bool IsBow ()
	{
		return manmove.bow.status;
	}

	public bool IsLook ()
	{
		// true only until the first arrival, so a tracking look does not hold a wait forever.
		return manmove.look.status && manmove.look.firsttime;
	}

	public bool IsGaze ()
	{
		return manmove.gaze.status;
	}

	public bool IsJump ()
	{
		return manmove.jump.status;
	}

	public bool IsTumble ()
	{
		return manmove.tumble.status;
	}

	public bool IsOpenmouth ()
	{
		return manmove.openmouth.status;
	}

	public bool IsPose ()
	{
		return manmove.pose.status;
	}

	public bool IsSequencepose ()
	{
		return manmove.sequencepose.status;
	}

	public bool IsMocap ()
	{
		return manmove.mocap.status;
	}

	// the rest pose where it stands, speech stopped
	public void reset ()
	{
		stopTTS ();
		Node root = mandata.node[0];
		// root kept, so the actor stays where it stands.
		mandata.node = new Node[NODE];
		mandata.node[0] = root;
		manmove = new ManMove ();
	}

	// every command stopped
	public void clearStatus ()
	{
		manmove.gesture.status = false;
		manmove.autogesture.status = false;
		manmove.gaze.status = false;
		manmove.look.status = false;
		manmove.shake.status = false;
		manmove.swing.status = false;
		manmove.tumble.status = false;
		manmove.openmouth.status = false;
		manmove.turn.status = false;
		manmove.bow.status = false;
		manmove.walk.status = false;
		manmove.step.status = false;
		manmove.stop.status = false;
		manmove.sit.status = false;
		manmove.stand.status = false;
		manmove.jump.status = false;
		manmove.pose.status = false;
		manmove.sequencepose.status = false;
		manmove.mocap.status = false;
	}

	// every wait dropped; a paused speech ends
	public void clearWaiting ()
	{
		// a disabled ZTts means a paused speech; enabled again so the stop is seen.
		if (!tts.enabled) {
			tts.enabled = true;
			tts.Stop ();
		}
		manmove.talk.wait = false;
		manmove.walk.wait = false;
		manmove.step.wait = false;
		manmove.stop.wait = false;
		manmove.sit.wait = false;
		manmove.stand.wait = false;
		manmove.turn.wait = false;
		manmove.bow.wait = false;
		manmove.look.wait = false;
		manmove.gaze.wait = false;
		manmove.jump.wait = false;
		manmove.openmouth.wait = false;
		manmove.tumble.wait = false;
		manmove.pose.wait = false;
		manmove.sequencepose.wait = false;
		manmove.mocap.wait = false;
	}
}
