/*
 * Motion-capture playback state, covering frame range (from, to), repeat count, scaling, timers
 * and stored offsets. It is a struct, but two of its members hold references.
 */
using UnityEngine;

public struct SMocap
{
    public bool trigger;
    public bool status;
    public int trigger2;
    public int status2;
    public int id;
    public float preresettime;
    public float resettime;
    public string stopmode;
    public float yscale;
    public float xzscale;
    public float speed;
    public int repeat;
    public int from;
    public int to;
    public bool ydiff;
    public float timer;
    /// <summary>
    /// ManData carries a Node array by reference, so copying an SMocap shares the same joint data.
    /// </summary>
    public ManData mdat;
    public float memylevel;
    public float diffx;
    public float diffz;
    public float t;
    public float waist;
    public float prehx;
    public float prehy;
    public float prehz;
    public float prehrx;
    public float prehry;
    public float prehrz;
    public float rx0;
    public float ry0;
    public float rz0;
    public int swap;
    public bool skipscript;
    /// <summary>
    /// This array is null until it is allocated, and copies of the struct share it.
    /// </summary>
    public bool[] jointignored;
    public bool wait;
    public float rystart;
}
