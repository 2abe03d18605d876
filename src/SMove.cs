using UnityEngine;

public struct SMove
{
    public bool trigger;//コマンドが開始 new start command	
    public bool status;
	public float rx;
	public float ry;
	public float rz;
	public float t;
	public float r;
	public float x;
	public float y;
	public float z;
 	 public float vangle;
    public float speed;//コマンドの速度 speed of the poses 
  /// <summary>
  /// Defaults to ECT_SERVO, the 0 member of E_CAMERA_TYPE.
  /// </summary>
  public E_CAMERA_TYPE    type; //モーションの種類 type of the pose 
      public bool wait;
}
