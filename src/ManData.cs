/*
 * Holds a node array, a name and a blink int. The array is a reference, so copies of a ManData
 * share one set of Node values.
 */
using UnityEngine;

public struct ManData
{
		 public Node[] node;
		 public string name;
		 public int blink;
}
