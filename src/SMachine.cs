/*
 * Holds the walking state machine's parameters, counters and twelve inline Node body parts, from
 * lhip to root. The step-shape fields, from raise through waistlevel, share their names with those
 * in SStep. Because the struct is all value types, copying it snapshots every joint.
 */
using UnityEngine;

public struct SMachine
{
		public float speed;
		public float stride;
		public float raise;
		public float xstep;
		public float zstep;
		public float xreach;
		public float zreach;
		public float updown;
		public float bodyswing;
		public float armswing;
		public float hipswing;
		public float headswing;
		public float waistlevel;
		 /// <summary>
		 /// By default state is IDLING, command is DUMMY and legmove is LEFT, since each is value 0
		 /// in its enum.
		 /// </summary>
		 public E_SMACHINE_STATE    state; //"idling","walk","sit","stand",
		 public E_SMACHINE_COMMAND    command; //"idling","walk","sit","stand",
		 public E_SMACHINE_LEGMOVE    legmove; //"left foot ","right ","swap"
		 public float    t;
		 public float    prehz; //t
		 public float    prehx;
		 public float    prexjump; 
		 public float    prezjump;
		 public float    preryjump;
		 public float    preglevel;
		 public int    flagpickupafter;
		 public int    numstep;

		// body parts

public Node lhip;
public Node lknee;
public Node lankle;
public Node rhip;
public Node rknee;
public Node rankle;
public Node lshoulder;
public Node rshoulder;
public Node head;
public Node chest;
public Node hip;
public Node root;
}
