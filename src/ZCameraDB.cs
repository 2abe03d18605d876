/*
 * Registers cameras in fixed arrays of 50, in the order AddCamera is called, and keeps one of them
 * enabled. switchCamera enables each camera whose name matches and disables the rest. The active
 * camera is static and shared by all instances, so Show can read it without an instance.
 */
using UnityEngine;

// cameras (tvmlcamera); one is in use at a time
public class ZCameraDB : MonoBehaviour
{
	private static ZCamera active = null;

	private string[] cname = new string[50];
	private ZCamera[] zcamera = new ZCamera[50];

	public int num;

	public void AddCamera(GameObject gobj)
	{
		cname[num] = gobj.name;
		zcamera[num] = gobj.GetComponent<ZCamera>();
		num++;
	}

	public void setDefaultCamera()
	{
		switchCamera(cname[0]);
	}

	// enable the named camera, disable the others
	public void switchCamera(string name)
	{
		for (int i = 0; i < num; i++) {
			// A name that is not registered disables every camera and leaves active unchanged; if
			// names repeat, the last match becomes active.
			bool use = (cname[i] == name);
			zcamera[i].GetComponent<Camera>().enabled = use;
			if (use) {
				active = zcamera[i];
			}
		}
	}

	public ZCamera getCameraByName(string name)
	{
		for (int i = 0; i < num; i++) {
			if (cname[i] == name) {
				return zcamera[i];
			}
		}
		return null;
	}

	public ZCamera getCameraById(int id)
	{
		return zcamera[id];
	}

	public GameObject GetCurrentCameraByName()
	{
		return active.gameObject;
	}

	// normalized rect of every camera
	public void setViewPortRect(float x, float y, float width, float height)
	{
		for (int i = 0; i < num; i++) {
			zcamera[i].GetComponent<Camera>().rect = new Rect(x, y, width, height);
		}
	}

	public static ZCamera getActiveCamera()
	{
		return active;
	}
}
