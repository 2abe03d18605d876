/*
 * Runs a demo scene through a ZTvmlengine on the same GameObject. Start fetches the engine and
 * sizes its viewport, and OnGUI draws Play and Stop buttons that pass the assigned text asset to
 * the engine or halt it, plus a global volume slider.
 */
using UnityEngine;
using UnityEngine.UI;

//!<**class
//!<summary>Controller of Demo Scene  </summary>
public class Controller : MonoBehaviour {

	private ZDrawing drawing;

	public bool talking;
	private bool flag;

	private bool stat;
	private bool flagscript;
	private bool statwait;

	private string[] script;
	private int line;
	private int flagintext;
	private int flagwarikomi;

	private ZActor tcharacter;
	private ZActor tcharacter2;

	private GameObject camera;
	private GameObject char2;
	private GameObject char1;

	public string textfield = string.Empty;
	public string intext = string.Empty;

	static ZActorMocap mocapdb;

	private Vector3       screenPoint;
	private Vector3       offset;

	public TextAsset tvmlscript;

	private ZTvmlengine eng;

	public GUIStyle style;

	private float volume = 1.0f;

	//!<**start
	//!<summary>set UP method</summary>
	void Start () {
		// OnGUI calls eng, so a ZTvmlengine must sit on this GameObject.
		eng = GetComponent<ZTvmlengine>();
		//! <set the window size>
		eng.setPlayerViewPortRect(0.1f,0.1f,0.7f,0.7f);
	}

	//!<**update
	//!<summary>called in every frame</summary>
	void Update () {

	}

	void OnGUI()
	{
		if(GUI.Button(new Rect(10,10,60,20),"Play")){
			eng.playScript (tvmlscript.text);
		}
		if(GUI.Button(new Rect(10,35,60,20),"Stop")){
			eng.stop ();
		}
		// The slider is clamped to 0 to 1, and every GUI pass writes it to AudioListener.volume,
		// scaling all scene audio.
		volume = GUI.HorizontalSlider (new Rect (10, 50, 70, 20), volume, 0.0f, 1.0f);
		AudioListener.volume = volume;

	}
	
}
