/*
 * Pairs an SPosition and an SMove with a time; every field is a value type, so assignment copies
 * everything.
 */
using UnityEngine;

public struct CamMove
{
	 public SPosition position;
 	 public SMove move;
	 public float time;
}
