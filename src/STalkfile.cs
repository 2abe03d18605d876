/*
 * Trigger and status flags, a lipsync value, and inline head and jaw Nodes.
 */
using UnityEngine;

public struct STalkfile
{
    public bool trigger;//コマンドが開始 new start command	
    public bool status;
	    
    public float lipsync;
    public Node head;
    public Node jaw;
    public bool      wait;
}
