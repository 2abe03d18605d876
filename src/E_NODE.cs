/*
 * Skeleton nodes are numbered from hip at 0 to reye at 22, and last comes after them as 23, which
 * equals the node count. The order differs from E_JOINT.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public enum E_NODE
{
    hip,
    chest,
    lcollar,
    lshoulder,
    lelbow,
    lwrist,
    rcollar,
    rshoulder,
    relbow,
    rwrist,
    lhip,
    lknee,
    lankle,
    ltoe,
    rhip,
    rknee,
    rankle,
    rtoe,
    neck,
    head,
    jaw,
    leye,
    reye,
	
	last
};
