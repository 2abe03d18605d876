/*
 * Holds one joint record as plain fields: two strings, an index, three offx/offy/offz floats and a
 * channel list. The channels array is a reference, so copies of the struct share it, and nothing
 * ties numchannels to channels.Length.
 */
using UnityEngine;

public struct BvhJoint
{
	public string name;
	public int inode;
	public string tvmlMappedName;
	public float offx;
	public float offy;
	public float offz;
	public int numchannels;
	public int[] channels;
};
