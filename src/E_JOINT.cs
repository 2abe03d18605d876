/*
 * Joints are numbered from Root at 0 to RestOfAll at 20. The order differs from E_NODE, so
 * E_JOINT.Hip is 7 while E_NODE.hip is 0.
 */
using UnityEngine;

public enum E_JOINT
{
    Root,
    LeftThigh,
    LeftShin,
    LeftFoot,
    RightThigh,
    RightShin,
    RightFoot,
    Hip,
    Chest,
    LeftUpperArm,
    LeftLowerArm,
    LeftHand,
    RightUpperArm,
    RightLowerArm,
    RightHand,
    Neck,
    Head,
    Jaw,
    LeftEye,
    RightEye,
    RestOfAll
}
