/*
 * Times direct's wait command: Wait sets an end time on the game clock, and IsWait reports true
 * until that time has passed, then clears itself.
 */
using UnityEngine;

// direct: wait
public class ZDirect : MonoBehaviour
{
	private SWait wait;

	public void Wait(float time)
	{
		wait.endtime = Time.time + time;
		wait.status = true;
	}

	public bool IsWait()
	{
		if (wait.status == true && Time.time >= wait.endtime) {
			wait.status = false;
		}
		return wait.status;
	}

	public void clearStatus()
	{
		wait.status = false;
	}

	public void clearWaiting()
	{
		wait.status = false;
	}
}
