/*
 * Three camera kinds; ECT_SERVO is value 0, so an unset SMove.type reads as ECT_SERVO.
 */
using UnityEngine;

public enum E_CAMERA_TYPE
{
    ECT_SERVO,
    ECT_UNIFORM,
    ECT_HUMANLIKE
}
