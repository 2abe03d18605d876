/*
 * An end time paired with a status flag.
 */
using UnityEngine;

public struct SWait
{
	 public float endtime;
	 public bool status;
}
