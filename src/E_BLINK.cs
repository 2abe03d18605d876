/*
 * Two blink states; open is value 0 and is the default.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public enum E_BLINK
{
    open,
    close
}
