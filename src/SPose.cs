using UnityEngine;


public struct SPose
{
	 public bool trigger; //コマンドが開始 new start command	
	 public bool status;
	 public string posetype;
	 public int poseid;
	 public float speed;//コマンドの速度 speed of the pose. if speed==0, then an instantaneous pose
	 public string type;//モーションの種類 type of the pose 
	public bool      wait;
	
	/// <summary>
	/// mandata holds a node array, so copies of SPose share it.
	/// </summary>
	public ManData  mandata;
}
