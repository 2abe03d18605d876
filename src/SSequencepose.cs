using UnityEngine;


public struct SSequencepose
{
	 public bool trigger; //コマンドが開始 new start command	
	 public bool status;
     /// <summary>
     /// triggerpose is an int, separate from the bool trigger above.
     /// </summary>
     public int				triggerpose; //コマンドが開始 new start command	
     public int				sequenceposeid;
	 public float speed;//コマンドの速度 speed of the pose. if speed==0, then an instantaneous pose
	 public string type;//モーションの種類 type of the pose 
	 public int num;
     public bool  wait;
}
