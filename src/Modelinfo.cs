/*
 * Holds per-character tuning values that other components can read. These cover walk bounce,
 * initial shoulder, wrist and elbow angles, sitting and standing hip heights, and leg segment
 * lengths. It also holds stride and foot-raise amounts, lip-sync amounts and limits, and the
 * bone-name strings for one rig. Being a MonoBehaviour, each character object carries its own
 * copy, editable in the Inspector.
 */
using UnityEngine;

/// <summary>
/// キャラクターの特徴量。
/// </summary>
public class Modelinfo : MonoBehaviour {

	/// <summary>
	/// はね
	/// </summary>
	public float walk_updown;

	/// <summary>
	/// 肩の初期値？
	/// </summary>
	public float initpose_l_shoulder_rotx;
	/// <summary>
	/// Each left field has a right twin, and the x, y or z suffix names the single rotation axis it
	/// holds.
	/// </summary>
	public float initpose_r_shoulder_rotx;
	public float initpose_l_shoulder_roty;
	public float initpose_r_shoulder_roty;
	public float initpose_l_shoulder_rotz;
	public float initpose_r_shoulder_rotz;

	/// <summary>
	/// 腕・手の初期値？
	/// </summary>
	public float initpose_l_wrist_roty;
	public float initpose_r_wrist_roty;

	/// <summary>
	/// 座高（座位モード時）
	/// </summary>
	[SerializeField]
	public float sit_hiplevel = 0.082f;

	/// <summary>
	/// 座位モード時のシフト
	/// </summary>
	public float sit_hipposition = -0.072f;

	/// <summary>
	/// 立高（立位モード時）
	/// </summary>
	public float initpose_hiplevel = 0.208f;

	/// <summary>
	/// 大腿骨の付け根の高さ
	/// </summary>
	public float walk_waistlevel = 0.19f;

	/// <summary>
	/// 足の長さ
	/// </summary>
	public float length_foot = 0.056f;

	/// <summary>
	/// 上腿骨の長さ
	/// </summary>
	public float length_legUpper = 0.072f;

	/// <summary>
	/// 下腿骨の長さ
	/// </summary>
	public float length_legLower = 0.082f;

	/// <summary>
	/// 足幅の全幅。
	/// </summary>
	public float walk_stride = 0.2f;

	/// <summary>
	/// 浮かす高さ。
	/// </summary>
	public float walk_raise = 0.0405f;

	/// <summary>
	/// Negative, as is lipsync_jaw_limit further down.
	/// </summary>
	public float lipsync_jaw = -0.1f;
	/// <summary>
	/// 頭が前に出る度
	/// </summary>
	public float lipsync_head = -30.0f;

	/// <summary>
	/// 口の「開度」の限界値
	/// </summary>
	public float lipsync_jaw_limit = -1.0f;
	/// <summary>
	/// 頭がうなずきすぎないようにする
	/// </summary>
	public float lipsync_head_limit = 90.0f;

	public float openmouth_degree = 0.6f;

	/// <summary>
	/// 肘の初期値
	/// </summary>
	public float initpose_l_elbow_rotx = -70.0f;
	/// <summary>
	/// Both elbows default to the same -70 value, so the starting pose is symmetric unless one side
	/// is changed on the instance.
	/// </summary>
	public float initpose_r_elbow_rotx = -70.0f;

	/// <summary>
	/// キャラクター毎のボーン名の違いを吸収する
	/// </summary>
	public string bonename_hip = "hip";
	/// <summary>
	/// The defaults are offset by one joint from the field names: chest maps to "Spine", each
	/// collar to "...Shoulder" and each shoulder to "...Arm".
	/// </summary>
	public string bonename_head = "Head";
	public string bonename_jaw = "Jaw";
	public string bonename_neck = "Neck";
	public string bonename_chest = "Spine";
	public string bonename_lcollar = "LeftShoulder";
	public string bonename_lshoulder = "LeftArm";
	public string bonename_lelbow = "LeftForeArm";
	public string bonename_lwrist = "LeftHand";
	public string bonename_rcollar = "RightShoulder";
	public string bonename_rshoulder = "RightArm";
	public string bonename_relbow = "RightForeArm";
	public string bonename_rwrist = "RightHand";
	/// <summary>
	/// The legs follow the same offset: hip maps to "...UpLeg", knee to "...Leg" and ankle to
	/// "...Foot".
	/// </summary>
	public string bonename_lhip = "LeftUpLeg";
	public string bonename_lknee = "LeftLeg";
	public string bonename_lankle = "LeftFoot";
	public string bonename_rhip = "RightUpLeg";
	public string bonename_rknee = "RightLeg";
	public string bonename_rankle = "RightFoot";
	public string bonename_leye = "LeftEye";
	public string bonename_reye = "RightEye";

	/// <summary>
	/// Unlike the body bones, each facial field's default string is the field name itself.
	/// </summary>
	public string bonename_LeftLipCorner = "LeftLipCorner";
	public string bonename_LeftLipLower = "LeftLipLower";
	public string bonename_LeftLipUpper = "LeftLipUpper";
	public string bonename_RightLipCorner = "RightLipCorner";
	public string bonename_RightLipLower = "RightLipLower";
	public string bonename_RightLipUpper = "RightLipUpper";

	public string bonename_LeftEyelidLower = "LeftEyelidLower";
	public string bonename_LeftEyelidUpper = "LeftEyelidUpper";
	public string bonename_RightEyelidLower = "RightEyelidLower";
	public string bonename_RightEyelidUpper = "RightEyelidUpper";
	public string bonename_LeftInnerBrow = "LeftInnerBrow";
	public string bonename_LeftIOuterBrow = "LeftIOuterBrow";
	public string bonename_RightInnerBrow = "RightInnerBrow";
	public string bonename_RightIOuterBrow = "RightIOuterBrow";


	/// <summary>
	/// Both switches default to true, so a character has to clear them on its instance to turn them
	/// off.
	/// </summary>
	public bool t_pose = true;
	public bool lipsync_jaw_move = true;

}
