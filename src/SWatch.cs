using UnityEngine;

public struct SWatch
{
	 public bool  status;

	 //パラメータ関連 prameters
	 public float 	rx; //回転比 rotation ratio
	 public float ry; 
	 public float rz;
	 public float 	speed; //動作速度 operating speed to the target
	 public string    type;//モーションの種類 type of the pose 
	 // 心情に連動して変化
	 public float rthead;
	 public float rtbody;
	 public float rteye; 
	 public Node head;
	 public Node chest;
	 public Node leye;
	 public Node reye;

}
