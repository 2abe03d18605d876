/*
 * A status flag and a type string; they default to false and null.
 */
using UnityEngine;


public struct SAutogesture
{
		public bool  status;
		public string    type;
}
