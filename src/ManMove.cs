/*
 * Gathers one state struct for each command kind, from talk through autogesture, into a single
 * value. Because every member is a struct, assignment copies all of them. Reference fields inside
 * them, such as strings, arrays and the Hashtable-free ManData arrays, are still shared.
 */
using UnityEngine;

public struct ManMove
{
	 public STalk talk;
	 public SGesture gesture;
	 public SGaze gaze;
 	 public SShake shake;
 	 public SSwing swing;
  	 public STumble tumble;
	 public SOpenmouth openmouth;
	 public STurn turn;
	 public SBow bow;
	 public SMachine smachine;
	 public SWalk walk;
   	 public SStop stop;
	 public SSit sit;
	 public SStand stand;
	 public SJump jump;
	 public SStep    step;
	 public SExpression expression;
	 public SWatch watch;
	 public SAction action;
	 public STalkfile talkfile;
	 public SLook look;
	 public SBlink blink;
	 public SMoveC move;
	 public SPose pose;
	 public SSequencepose sequencepose;
	 public SMocap mocap;
 	 public SAutogesture autogesture;	 
}
