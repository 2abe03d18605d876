using UnityEngine;

public struct SGaze
{
    public bool trigger;//コマンドが開始 new start command	
    public bool status;
    public float rx;//X軸方向を見る率 percentage of watching in the direction of x-axis
    public float ry;
    public float rz;
    public float speed;//コマンドの速度 speed of the poses 
    /// <summary>
    /// type and mode are separate strings, both null in an unset SGaze.
    /// </summary>
    public string type;//モーションの種類 type of the pose 
    public string mode;
    public bool      wait;
    public string currentAnimationName;
}
