/*
 * Plain value holding seven floats: x, y, z, rx, ry, rz and vangle.
 */
using UnityEngine;

public struct CamData
{
		public float x;
		public float y;
		public float z;

		public float rx;
		public float ry;
		public float rz;

		public float vangle;

}
