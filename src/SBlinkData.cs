/*
 * Wraps a Hashtable, which is a reference type, so copies of the struct share one table.
 */
using UnityEngine;
using System.Collections;


public struct SBlinkData
{
    public Hashtable bonename;
}
