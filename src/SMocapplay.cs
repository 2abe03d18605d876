/*
 * Playback state close to SMocap's, with a frame range, timers and offsets. Its ManData array is
 * shared by any copies.
 */
using UnityEngine;

public struct SMocapplay
{
    public bool trigger;
    public bool status;
    public int status2;
    public int overlap;
    public int id;
    public ManData mdat;
    public float totaltime;
    public float t;
    public float waist;
    public float prehx;
    public float prehy;
    public float prehz;
    public float diffx;
    public float diffz;
	 public float Timer;
    public float memylevel;
    public int from;
    public int to;
    public bool ydiff;
}
