using UnityEngine;

/**
 start Blinking with some parameters.

Arguments
on          E_SWITCH    switch
freq        0~100  frequency
timeclosing 0~100  the speed of closing the eyelids. 
random      0~1    level of randomness. 
*/

public struct SBlink
{
    public bool trigger;//コマンドが開始 new start command	
    public bool status;
    public bool sw;
	    
    /// <summary>
    /// Range is 0 to 100, as is timeclosing. random alone is 0 to 1, so it does not share their
    /// scale.
    /// </summary>
    public float frequency;
    // 心情に連動して変化
    public float timeclosing;
    public float random;
    public float timer1;
    public float timer2;
    public bool triggerclose;
    public bool statusclose;

}
