using UnityEngine;

public enum E_SMACHINE_COMMAND
{
    /// <summary>
    /// DUMMY is 0, so an unset SMachine.command is DUMMY rather than a motion command.
    /// </summary>
    DUMMY,
    WALK,  		// going to the direction specified by "x,z"
    WALKONESTEP,	// not supported yet
    STEP,		// stepping by "x,z"
    STOP,		// stopping
    SIT,		// sitting down
    STAND,		// getting up from sitting     
    JUMP,		// jumping without any direction
    MOCAP,               // playing back a motion capture data
    REACH                 // reaching with right hand
}
