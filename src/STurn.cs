using UnityEngine;

public struct STurn
{
    public bool trigger;
    public bool status;
    public float d; // newly set degree
    public float dabs; // absolute degree.
    public float speed; // number from 0.0 to 80.0 
    public string type; // right left  {"-180","180"}rotatingdegree.
    public string mode;//meta command to control turn

    public bool      wait;
}
