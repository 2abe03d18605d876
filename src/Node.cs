/*
 * Per-joint transform with nine floats for rotation, translation and scale, plus a Unity
 * quaternion.
 */
using UnityEngine;

public struct Node
{
    public float rx;//回転軸
    public float ry;
    public float rz;
    public float mx;//移動量
    public float my;
    public float mz;
    public float sx;//拡大率
    public float sy;
    public float sz;

		/// <summary>
		/// A default Node leaves q with all four components at zero, which is not
		/// Quaternion.identity.
		/// </summary>
		public Quaternion q;
}
