/*
 * Speech state with text, jaw, head and lipsync values, voice settings and three generic params.
 * Unlike most command structs here, it has no trigger flag.
 */
using UnityEngine;

public struct STalk
{
    public bool status;
    public string text;
    public float jaw;
    public float head;
    public float lipsync;
    public int pretrig;
    public int trig2;
    public float pretimetrighead;
    public float pretimetrighead2;
    public float speed;
    public float pitch;
    public float intonation;
    public float volume;
    public float param0;
    public float param1;
    public float param2;
    public string paramtype;
    public bool wait;
}
