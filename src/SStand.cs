using UnityEngine;

public struct SStand
{
    public bool trigger;//コマンドが開始 new start command	
    public bool status;

    // パラメータ関連
    public float speed;//コマンドの速度 speed of the poses 
    public bool      wait;
}
