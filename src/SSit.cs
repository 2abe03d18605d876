using UnityEngine;

public struct SSit
{
    public bool trigger;//コマンドが開始 new start command	
    public bool status;
    public float hiplevel; // making this small seems not to have an effect
    /// <summary>
    /// For example, 90 lies halfway between vertical (0) and horizontal (180).
    /// </summary>
    public float hipposition; // 0 is vertical, 180 is horizontal
    public float speed;//コマンドの速度 speed of the poses 
    public bool      wait;
}
