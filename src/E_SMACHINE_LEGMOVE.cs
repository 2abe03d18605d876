/*
 * LEFT is value 0, so an unset SMachine.legmove reads as LEFT.
 */
using UnityEngine;

public enum E_SMACHINE_LEGMOVE
{
	LEFT,
	RIGHT
}
