/*
 * Jump state. The fromx, fromz, fromd and fromy fields form a second set that matches x, z, d and
 * y one for one.
 */
using UnityEngine;

public struct SJump
{
	 public bool  trigger;
	 public bool  status;
   	 public float speed;
	 public float x;
	 public float z;
	 public float d;
	 public float y;
	 public float fromx;
	 public float fromz;
	 public float fromd;
	 public float fromy;
	 public float height; 
	 public float spin;
	 public bool wait;
}
