using UnityEngine;

// camera autoswitching: on a new talk, the camera that looks most directly at the talker
public class ZAutomation : MonoBehaviour
{
	private bool auto = false;
	private bool[] talking = new bool[50];

	private ZActorDB actordb;
	private ZCameraDB cameradb;

	void Start()
	{
		actordb = GetComponent<ZActorDB>();
		cameradb = GetComponent<ZCameraDB>();
	}

	void Update()
	{
		for (int i = 0; i < actordb.num; i++) {
			ZActor actor = actordb.getActorById(i);
			bool talk = actor.IsTalk();
			if (auto == true && talk == true && talking[i] == false) {
				switchTo(actor.transform.position);
			}
			talking[i] = talk;
		}
	}

	// smallest angle between the camera's forward and the direction to the talker, seen from above
	private void switchTo(Vector3 target)
	{
		string best = null;
		float bestangle = 360.0f;
		for (int n = 0; n < cameradb.num; n++) {
			Transform cam = cameradb.getCameraById(n).transform;
			Vector3 forward = cam.forward;
			Vector3 dir = target - cam.position;
			forward.y = 0.0f;
			dir.y = 0.0f;
			float angle = Vector3.Angle(forward, dir);
			if (angle < bestangle) {
				bestangle = angle;
				best = cam.name;
			}
		}
		cameradb.switchCamera(best);
	}

	public void ResetAuto()
	{
		auto = false;
	}

	public void Autoswitching(bool sw)
	{
		auto = sw;
	}
}
