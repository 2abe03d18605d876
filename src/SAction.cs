using UnityEngine;

public struct SAction
{
    public bool trigger;//コマンドが開始 new start command	
    public bool status;
    public bool ActIsWaitingForSkpScptOff;
    public float speed;//コマンドの速度 speed of the poses
    public string action;//モーションの種類 type of the pose
    public string warpmode;
    public string action4bobmary;
    public float length;
    public float degree; //angle ; number from 0.0 to 180.0
    public float layer;
    public bool wait;
    /// <summary>
    /// triggerkuru and statuskuru are a second trigger/status pair, separate from trigger and
    /// status above.
    /// </summary>
    public bool triggerkuru;
    public bool statuskuru;
    public float rothead;
}
