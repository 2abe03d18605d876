/*
 * Holds two quaternion arrays, qmocap and qtvml, and two matching Nodes, pmocap and ptvml. The
 * numbered fields come in triples of 0 to 2 for r, Timer and overlap, but status has only 0 and 1.
 * Both arrays are references, so copies of an SComp share them, and they stay null until they are
 * allocated.
 */
using UnityEngine;

public struct SComp
{
	public Quaternion[] qmocap;
	public Quaternion[] qtvml;
	public float r0;
	public float r1;
	public float r2;
	public Node pmocap;
	public Node ptvml;
	public float Timer0;
	public float Timer1;
	public float Timer2;
	public int overlap0;
	public int overlap1;
	public int overlap2;
	public int status0;
	public int status1;
        public int swalk;
        public int swatch;
        public int smocap;
        public int twalk;
        public int twatch;
        public int tmocap;
}
