using UnityEngine;

public struct SMoveC
{
	public bool trigger; //コマンドが開始 new start command	
	public bool status;

  	//パラメータ関連 prameters
	/** x,y,z position
    the unit is meter*/
	public float x;
	public float y;
	public float z;
	/** moveC rotates a person direction
       @param rotation angle of rx ry rz. angle up and down is rx. angle right left  is ry
       nothing to do with rz
       The unit is degree.
       */
	public float rx;
	public float ry;
	public float rz;
	/** speed of a person. unit is meter/second
    default 1.2 m/s */	   
	public float speed;  
	/** v0 is vector
      angle computed by vx, vy ,vz.
      yes vy is nothing to do with angle computation,
    */
	public float vx;
	public float vy;
	public float vz;
	public float v0;

  /** ylevel
   center of body of a rabbit robot
   */
	public float ylevel;
	public float bounce; //bounce
	public float gravity; //gravity

  public bool    wait;
}
