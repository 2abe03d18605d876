using UnityEngine;








/// <summary>
/// ポーズデータ
/// </summary>
public class poseDb {
	public 	string 	posename;					// 始点ポーズ名前
	/// <summary>
	/// Count of nodes used by this pose's per-node arrays.
	/// </summary>
	public 	int     numberofnode;				// ノード数
	public 	int		numberofframe;				// フレーム数
	public	float	frametime;					// フレーム時間
	public 	ManData posedatamem;					// 始点ポーズ
	public 	ManData posedata;					// 始点ポーズ
	
	public moveCoeff[] movecoeff;

	public 	int[]	flag;						// ノードごとの調整フラグ
	public 	int[]	frx;						// フラグ=2 始点ポーズ
	public 	int[]	fry;						// フラグ=2 終点ポーズ
	public 	int[]	frz;						// フラグ=2
	public 	int[]	fmx;						// フラグ=2
	public 	int[]	fmy;						// フラグ=2
	public 	int[]	fmz;						// フラグ=2
	public	bool[]	frelative;					// 添付ノードをモデルの座標軸から相対位置関係として計算するかどうか
													// true で相対、false で絶対
	
}

/// <summary>
/// Sequence pose db.
/// </summary>
public class sequenceposeDb {
	
	public 	string 		sequenceposename;		// sequence poseの名前
	public 	int     	numberofdata;			// ポーズの数
	/// <summary>
	/// speed and type hold one entry per pose, in the same order as poseid, with numberofdata
	/// entries each.
	/// </summary>
	public int[]			poseid;					// sequence pose を構成するポーズのID
	public float[]		speed;					// 各ポーズを演じる速度
	public string[]		type;					// ポーズの属性
	
}
