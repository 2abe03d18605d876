/*
 * Step parameters: target x, y, z, speed, and the same step-shape fields, from raise to
 * waistlevel, that SMachine holds.
 */
using UnityEngine;

public struct SStep
{
	 public bool trigger;//コマンドが開始 new start command	
	 public bool status;
	 public float x;
	 public float y;
	 public float z;
	 public float speed;
	 public float raise;
	 public string type;
	 public float updown;
	 public float bodyswing;
	 public float armswing;
	 public float hipswing;
	 public float headswing;
	 public float waistlevel;
	 public bool      wait;
}
