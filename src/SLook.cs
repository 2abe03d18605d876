using UnityEngine;

/**
 Watch the target object

@param target    string    name of the target object.
@param fixview   0~180     the angle of head motion.


*/
public struct SLook
{
    public bool status;
    public bool wait;
    /// <summary>
    /// GameObject is a reference type, so an unset SLook has a null target.
    /// </summary>
    public GameObject target;
		 /// <summary>
		 /// This field has no access modifier, so it is private to SLook.
		 /// </summary>
		 float prefacey;
		 public float fixview;
    public int turnhead;
    public float speed;
    public bool track; // not supported yet
    public bool firsttime;
    public string type;
}
