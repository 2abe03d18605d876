using UnityEngine;

public struct SOpenmouth
{
	 public bool  trigger; //コマンドが開始 new start command	
	 public bool  status;

	 //パラメータ関連 prameters
	 public float speed;  //コマンドの速度 speed of the poses 
	 public float degree; //angle
	 /// <summary>
	 /// jaw and head are single floats here, while STalkfile holds them as Node poses.
	 /// </summary>
	 public float jaw;
	 public float head;
	 public float mouthopen;
	 // 心情に連動して変化
	 public bool      wait;
}
