using UnityEngine;

public struct SStop
{
	 public bool trigger;//コマンドが開始 new start command	
	 public bool status;
	 public bool      wait;
}
