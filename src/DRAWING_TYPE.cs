/*
 * Four drawing kinds; NOTHING is value 0, so an unassigned field of this type reads as NOTHING.
 */
using UnityEngine;
using UnityEngine.UI;

public enum DRAWING_TYPE
{
  NOTHING,
  OPENBASE,
  SETTEXT,
  SETIMAGE
}
