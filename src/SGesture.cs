/*
 * Gesture state: trigger and status flags, a string type with a separate itype int, timing floats
 * t1 to t11, and paired speed and degree values for stress, arm, swing, twist and pitch.
 */
using UnityEngine;

public struct SGesture
{
	 public bool trigger;//コマンドが開始 new start command	
	 public bool status;
	 public bool sw;
	 public float speed;//コマンドの速度 speed of the poses 
	 public float degree; //angle
	 public string type;//モーションの種類 type of the pose 
		public int itype;
	 public bool talking;
	 public float t4; // 心情に連動して変化
	 public float t5;
	 public float t6;
	 public float t7;
	 public float t8; 
	 public float t9;

	 public float t10;

	 public float t11; 
	 public float dstress;

	 public float degreestress;
	 public float speedstress;
	 public float degreearm1;
	 public float degreearm2;
	 public float speedarm;
	 public float t1; 

	 public float speedswing;
	 public float degreeswing;
	 public float t2; 
	 public float speedtwist;
	 public float degreetwist;
	 public float t3; 
	 public float speedpitch;
	 public float degreepitch;

	/// <summary>
	/// Six Node transforms are stored inline, so copying an SGesture copies their rotation,
	/// translation, scale and quaternion values as well.
	/// </summary>
	public Node chest;
	public Node head;
	public Node lshoulder;
	public Node rshoulder;
	public Node lelbow;
	public Node relbow;
}
