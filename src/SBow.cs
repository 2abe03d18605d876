using UnityEngine;

public struct SBow
{
	 public bool  trigger; //コマンドが開始 new start command	
	 public bool  status;

	 //パラメータ関連 prameters
	 public float speed;  //コマンドの速度 speed of the poses 
	 public float level; //bowing level
	 // 心情に連動して変化
	 public float ff;//current phase
	 public float kk; // phase increment

	 /// <summary>
	 /// chest and head are Node values, so copying an SBow copies both poses.
	 /// </summary>
	 public Node chest;
	 public Node head;
	 	 
	 public string    type; //モーションの種類 type of the pose 
	 public bool      wait;
}
