using UnityEngine;

public struct SWalk
{
	 public bool trigger;//コマンドが開始 new start command	
	 public bool status;
		 /// <summary>
		 /// trigger2 and flagstep are ints, separate from the bool trigger and status.
		 /// </summary>
		 public int    trigger2;
		 public int    flagstep;
	 //パラメータ関連 prameters
	 public float x;//歩く距離_（正:前、負:後ろ） distance to walk (positive : forward, negative : backward) 
	 public float y;
	 public float z;
	 public int    step;	
	 public int    mode;	
	 public float speed;
	 public float stride;
	 public float raise;//浮遊率 floating rate
	 public float updown;//浮遊率 floating rate
	 public float bodyswing;
	 public float armswing;
	 public float hipswing;
	 public float headswing;
	 public float waistlevel;

		public bool      wait;
}
