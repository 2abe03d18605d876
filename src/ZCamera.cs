/*
 * Moves one camera from where it stands toward a target placement over time. Move copies the
 * current position, rotation and field of view into cammove.position, stores the target, speed and
 * type in cammove.move, and starts the move. Each Update then blends the two by a fraction r
 * chosen by the type until r reaches 1. Position, reset and clearStatus each stop any move in
 * progress, and reset returns to the placement recorded in Start.
 */
using UnityEngine;

// camera: position, move (servo, uniform, humanlike)
public class ZCamera : MonoBehaviour
{
	public CamMove cammove;

	// placement at start, for reset
	private Vector3 initpos;
	private Quaternion initrot;
	private float initvangle;

	void Start()
	{
		initpos = transform.position;
		initrot = transform.rotation;
		initvangle = GetComponent<Camera>().fieldOfView;
	}

	void Update()
	{
		if (cammove.move.status == false) {
			return;
		}
		cammove.time += Time.deltaTime;
		float t = cammove.time * cammove.move.speed;
		float r;
		if (cammove.move.type == E_CAMERA_TYPE.ECT_UNIFORM) {
			// Here r = t, so a move at speed 0.5 finishes after 2 seconds.
			r = t; // constant rate
		} else if (cammove.move.type == E_CAMERA_TYPE.ECT_HUMANLIKE) {
			r = Mathf.SmoothStep(0.0f, 1.0f, t); // easing in and out
		} else {
			// With t = elapsed seconds times speed, r is about 0.63 at t = 0.25 and 0.98 at t = 1;
			// snapping above 0.999 ends the move near t = 1.73 rather than never.
			r = 1.0f - Mathf.Exp(-4.0f * t); // servo: first-order approach
			if (r > 0.999f) r = 1.0f;
		}
		if (r >= 1.0f || cammove.move.speed == 0.0f) { // speed 0: there at once
			r = 1.0f;
			cammove.move.status = false;
		}
		SPosition s = cammove.position;
		SMove m = cammove.move;
		Set(Vector3.Lerp(new Vector3(s.x, s.y, s.z), new Vector3(m.x, m.y, m.z), r),
			Quaternion.Slerp(Quaternion.Euler(s.rx, s.ry, s.rz), Quaternion.Euler(m.rx, m.ry, m.rz), r),
			Mathf.Lerp(s.vangle, m.vangle, r));
	}

	private void Set(Vector3 position, Quaternion rotation, float vangle)
	{
		transform.position = position;
		transform.rotation = rotation;
		GetComponent<Camera>().fieldOfView = vangle;
	}

	public void Position(float x, float y, float z, float rx, float ry, float rz, float vangle)
	{
		cammove.move.status = false;
		Set(new Vector3(x, y, z), Quaternion.Euler(rx, ry, rz), vangle);
	}

	public void Move(float x, float y, float z, float rx, float ry, float rz, float vangle, float speed, string type)
	{
		// The start is read from the transform, so a new Move begun during another one continues
		// from wherever the camera is now.
		Vector3 p = transform.position;
		Vector3 a = transform.eulerAngles;
		cammove.position.x = p.x; cammove.position.y = p.y; cammove.position.z = p.z;
		cammove.position.rx = a.x; cammove.position.ry = a.y; cammove.position.rz = a.z;
		cammove.position.vangle = GetComponent<Camera>().fieldOfView;

		cammove.move.x = x; cammove.move.y = y; cammove.move.z = z;
		cammove.move.rx = rx; cammove.move.ry = ry; cammove.move.rz = rz;
		cammove.move.vangle = vangle;
		cammove.move.speed = speed;
		// Any other type string, including the empty default, means servo.
		if (type == "uniform") {
			cammove.move.type = E_CAMERA_TYPE.ECT_UNIFORM;
		} else if (type == "humanlike") {
			cammove.move.type = E_CAMERA_TYPE.ECT_HUMANLIKE;
		} else {
			cammove.move.type = E_CAMERA_TYPE.ECT_SERVO;
		}
		cammove.move.status = true;
		cammove.time = 0.0f;
	}

	public bool IsMove()
	{
		return cammove.move.status;
	}

	public void reset()
	{
		cammove.move.status = false;
		Set(initpos, initrot, initvangle);
	}

	public void clearStatus()
	{
		cammove.move.status = false;
	}

	public void clearWaiting()
	{
		cammove.move.wait = false;
	}
}
