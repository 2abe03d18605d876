using UnityEngine;
using System.Runtime.CompilerServices;


public struct SExpression
{
    public bool trigger;//コマンドが開始 new start command	simulatedcommands

	// パラメータ関連
   	 public bool  isStarted;
   	 public bool    status;
   	 public float speed;//コマンドの速度 
	 public float degree;//コマンドの強度 
   	 /// <summary>
   	 /// type is an enum, and type2 is a separate string for the same kind of value. Nothing here
   	 /// keeps the two in step.
   	 /// </summary>
   	 public E_CHARACTER_EXPRESSION_TYPE type;//コマンドの種類（cry,smile,...) type of the expression 
   	 public string type2;//コマンドの種類（cry,smile,...) type of the expression 
   	 public bool      wait;
	 public int id;
}
