using UnityEngine;
using System;

// Enum E_SMACHINE_STATE
public enum E_SMACHINE_STATE
{
    /// <summary>
    /// IDLING is 0, so an unset SMachine.state is IDLING. Values follow declaration order, so any
    /// stored numbers depend on it.
    /// </summary>
    IDLING,		// do nothing
    WALKING,  		// going to the direction specified by "x,z"
    STARTWALKING,
    STOPPING,
    STOPWALKING,
    STEPPING,		// stepping by "x,z"
    STOPSTTEPING,
    STARTSITTING,	// from standing to sitting down
    SITTING,		// sitting down
    STARTSTANDING,	// from sitting to standing
    STARTJUMPING,	// jumping without any direction
    JUMPING,		// in the process of jumping
    FINISHJUMPING,	// just finished jumping	
    PLAYBACKMOCAP,               // playing back a motion capture data
    STOPWALKINGABOUTTOREACH,	// stop walking when distance from the "reach point" is less than "step"
    STOPWALKINGREACH,	// stopping phase of "STOPWALKINGABOUTTOREACH" state
}
