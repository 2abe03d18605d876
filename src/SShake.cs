using UnityEngine;

public struct SShake
{
    public bool trigger;//行動が開始 beginning the operations
    public bool status;
    public bool sw;

    public float degree;
    // 心情に連動して変化
    public float random;
    public bool wait;//他の行動を待つのか wait for the end of your shaking
    /// <summary>
    /// head and chest are Node values, copied along with the struct.
    /// </summary>
    public Node head;
    public Node chest;
}
