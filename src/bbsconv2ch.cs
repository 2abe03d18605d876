/*
 * Turns web board threads into scripts spoken and acted by characters A to F through ZTvmlengine.
 * get2chNewsThread downloads the board's news index and picks the next thread after the last one
 * chosen that has more than 50 replies. secarcconv then downloads that thread, or reads a local
 * file, and converts the HTML with arc.conv. Coroutines and OnGUI only raise flags; Update
 * consumes them on the next frame and starts playback. When a played thread ends, the next one is
 * fetched, so threads run in a loop. Failures play a spoken message followed by a default script,
 * and the volume and speed sliders are saved as XML in the temp folder.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System;

public class bbsconv2ch : MonoBehaviour {

	//音声合成制御のコンポーネント
	private ZTvmlengine teg;

	/// <summary>
	/// 0 shows the play button and 1 shows pause; Update sets it to 1 whenever it starts a script.
	/// </summary>
	private int flagplaypause;

	//ボタン群の画像
	public Texture btnplay;
	public Texture btnstop;
	public Texture btnpause;
	public Texture btnfile;
	public Texture btnlog;
	public Texture btnFF;

	//ウィンドウの大きさとボタンの配置ポイント
	private int wwidth; 	private int wheight;
	/// <summary>
	/// OnGUI reassigns both from the live screen height on every pass, so the values set in Start
	/// hold only until the first GUI pass.
	/// </summary>
	private int btnx; 	private int btny;

	private string displayedLink;
	/// <summary>
	/// Address of the last thread loaded from the web; the browser button opens it, and it is
	/// emptied when a fallback message plays.
	/// </summary>
	private string urlLink;

	private float volume;
	private float ttsspeed;

	/// <summary>
	/// Each flag is set by a coroutine or OnGUI and cleared by Update before it acts, so each
	/// request starts at most one coroutine or playback.
	/// </summary>
	private bool flagGoPlay;
	private bool flagGoDefaultPlay;
	private bool flagGetUrl;
	/// <summary>
	/// Raised by playscript once the intro has finished, which starts the first thread fetch.
	/// </summary>
	private bool flagstartup;

	/// <summary>
	/// Id of the last thread chosen, so the next search starts just after it in the index.
	/// </summary>
	private string memsurenum;

	private Settings appSettings;
	private string settingfileName;

	//アーク変換の機能
	private DLLArc.Arc arc;

	/// <summary>
	/// Raised when a fetched thread starts playing; once the engine reports it is no longer
	/// playing, Update fetches the next thread.
	/// </summary>
	private bool flagowarihantei;

	void Awake() {
		wwidth = Screen.width;
		wheight = Screen.height;
	}

	private string intext = string.Empty;
	
	/// <summary>
	/// The result of arc.conv, the default script loaded from resources, the reset prefix put
	/// before every error message, the voice setup played once at start, and the current error
	/// message.
	/// </summary>
	private string tvmlscript = string.Empty;
	private string tvmlscriptdefault = string.Empty;
	private string tvmlscriptaux = string.Empty;
	private string tvmlscriptintro = string.Empty;
	private string tvmlscriptmessage = string.Empty;

	void Start() {

		volume = 1.0f;	//音量の初期値
		ttsspeed = 0.0f;//倍率１．０の対数。－１から１で、.5倍～2倍のスピード

		appSettings = new Settings();
		string appdata = System.IO.Path.GetTempPath();
		settingfileName = appdata + "\\2chconvSettings.log";

		// Without the file, volume and speed keep the 1.0 and 0.0 set just above.
		if(File.Exists(settingfileName)) {

			readsetting();

			volume = appSettings.Volume;
			ttsspeed = appSettings.Speed;

		}

		arc = new DLLArc.Arc();

		//メインの制御コンポーネント
		teg = GetComponent<ZTvmlengine>();

		float zurasize = wwidth - 30;
		// Example with an 800x600 window: the rect is (15/800, 80/600, 770/800, 433.125/600),
		// which is a 16:9 area about 0.9625 wide and 0.722 high; Update replaces it on the first
		// frame.
		teg.setPlayerViewPortRect(15.0f/wwidth, 80.0f/wheight, zurasize/wwidth, zurasize * 9/16/wheight);

		btnx = 15;
		btny = wheight - 75;

		flagplaypause = 0;

		//標準スクリプトを読み込んでおく
		TextAsset thetext = Resources.Load("2chdefaultscript") as TextAsset;
		tvmlscriptdefault = thetext.text;

		displayedLink = string.Empty;
		urlLink = string.Empty;

		memsurenum = string.Empty;

		//AquesTalk対応
		tvmlscriptintro += "character: setvoice(name=A, voicetype=\"aq_f3a\", speed=100)\n";
		tvmlscriptintro += "character: setvoice(name=B, voicetype=\"aq_rb2\", speed=85)\n";
		tvmlscriptintro += "character: setvoice(name=C, voicetype=\"aq_f1c\", speed=100)\n";
		tvmlscriptintro += "character: setvoice(name=D, voicetype=\"aq_mf1\", speed=100)\n";
		tvmlscriptintro += "character: setvoice(name=E, voicetype=\"ar_mf2\", speed=85)\n";
		tvmlscriptintro += "character: setvoice(name=F, voicetype=\"aq_m4b\", speed=100)\n";

		// All six characters A to F get the same gesture, swing and look-at-camera settings.
		tvmlscriptintro += "character: gesture(name=A, switch=on, type=stress+arm, degree=1)\n";
		tvmlscriptintro += "character: gesture(name=B, switch=on, type=stress+arm, degree=1)\n";
		tvmlscriptintro += "character: gesture(name=C, switch=on, type=stress+arm, degree=1)\n";
		tvmlscriptintro += "character: gesture(name=D, switch=on, type=stress+arm, degree=1)\n";
		tvmlscriptintro += "character: gesture(name=E, switch=on, type=stress+arm, degree=1)\n";
		tvmlscriptintro += "character: gesture(name=F, switch=on, type=stress+arm, degree=1)\n";

		tvmlscriptintro += "character: swing(name=A, switch=on, degree=4)\n";
		tvmlscriptintro += "character: swing(name=B, switch=on, degree=4)\n";
		tvmlscriptintro += "character: swing(name=C, switch=on, degree=4)\n";
		tvmlscriptintro += "character: swing(name=D, switch=on, degree=4)\n";
		tvmlscriptintro += "character: swing(name=E, switch=on, degree=4)\n";
		tvmlscriptintro += "character: swing(name=F, switch=on, degree=4)\n";

		tvmlscriptintro += "camera: switch(name=CamAF)\n";
		tvmlscriptintro += "setcaption(fontsize=25%, y=-40%, width=80%, height=20%, border=on)\n";

		tvmlscriptintro += "character: look(name=A, target=camera, wait=no)\n";
		tvmlscriptintro += "character: look(name=B, target=camera, wait=no)\n";
		tvmlscriptintro += "character: look(name=C, target=camera, wait=no)\n";
		tvmlscriptintro += "character: look(name=D, target=camera, wait=no)\n";
		tvmlscriptintro += "character: look(name=E, target=camera, wait=no)\n";
		tvmlscriptintro += "character: look(name=F, target=camera, wait=no)\n";

		// The intro plays first; playscript raises flagstartup when it ends, and Update then
		// starts the first fetch.
		StartCoroutine(playscript(tvmlscriptintro));

		// Put before every error message; it stops automatic gestures for A, who speaks all
		// messages, and points A at the camera.
		tvmlscriptaux += "camera:autoswitching(switch=off)\n";
		tvmlscriptaux += "camera: switch(name=CamAF)\n";
		tvmlscriptaux += "character: autogesture(name=A, switch=off)\n";
		tvmlscriptaux += "character: autogesture(name=B, switch=on)\n";
		tvmlscriptaux += "character: autogesture(name=C, switch=on)\n";
		tvmlscriptaux += "character: autogesture(name=D, switch=on)\n";
		tvmlscriptaux += "character: autogesture(name=E, switch=on)\n";
		tvmlscriptaux += "character: autogesture(name=F, switch=on)\n";
		tvmlscriptaux += "character: look(name=A, target=camera, wait=no)\n";
		tvmlscriptaux += "camera:autoswitching(switch=on)\n";
	}

	void OnDestroy() {

		appSettings.Volume = volume;
		appSettings.Speed = ttsspeed;
		writesetting();

	}

	void Update() {

		// Recomputed every frame from the live screen size, offset 10 px and 85 px, sized W-20 by
		// H-95; for example, 800x600 gives (0.0125, 0.1417, 0.975, 0.8417).
		teg.setPlayerViewPortRect(10.0f/Screen.width, 85.0f/ Screen.height, (Screen.width-20.0f)/ Screen.width, (Screen.height-95.0f)/ Screen.height);

		if(flagstartup) {
			flagGetUrl = false;
			StartCoroutine(get2chNewsThread());
			flagstartup = false;
		}

		// Chains playback: when a fetched thread finishes, the next thread is searched for.
		if(!teg.getStatusPlay() && flagowarihantei) {
			flagGetUrl = false;
			flagowarihantei = false;

			StartCoroutine(get2chNewsThread());
		}

		if(flagGetUrl) {
			flagGetUrl = false;
			StartCoroutine(secarcconv(urlLink));
		}

		if(flagGoPlay) {
			flagGoPlay = false;
			flagplaypause = 1;
			teg.playScript(tvmlscript);
			flagowarihantei = true;
		}

		if(flagGoDefaultPlay) {
			flagGoDefaultPlay = false;
			urlLink = string.Empty;
			flagplaypause = 1;
			// The message runs first and the default script follows it, all as one script;
			// flagowarihantei stays unset, so no further fetch follows.
			teg.playScript(tvmlscriptmessage + tvmlscriptdefault);
		}

	}

	/// <summary>
	/// Keeps flagstartup false while the engine plays and sets it once when playback stops.
	/// </summary>
	IEnumerator playscript(string txt) {
		teg.playScript(txt);
		while(teg.getStatusPlay()) {
			flagstartup = false;
			yield return 0;
		}
		flagstartup = true;
	}

	void OnGUI() {

		btnx = 10;
		btny = Screen.height - 77;
		
		if(GUI.Button(new Rect(btnx, btny, 120, 20), "スレッドをゲット")) {
			flagGetUrl = false;
			StartCoroutine(get2chNewsThread());
		}

		//テキストからのイベント。ここではリターンキーに反応している
		if (Event.current.type == UnityEngine.EventType.KeyDown
			&& Event.current.keyCode == UnityEngine.KeyCode.Return) {

			// Sends the text field as is, whether it holds a web address or a local path.
			StartCoroutine(secarcconv(intext));
		}

		if(flagplaypause == 0) {
			if(GUI.Button(new Rect(btnx+150, btny, 50, 20), btnplay)) {
				teg.play();
				flagplaypause = 1;
			}
		}
		else if(flagplaypause == 1) {
			if(GUI.Button(new Rect(btnx+150, btny, 50, 20), btnpause)) {
				teg.pause();
				flagplaypause = 0;
			}
		}
		if(GUI.Button(new Rect(btnx+205, btny, 50, 20), btnFF)) {
			teg.stepForwardLine();
		}
		if(Input.GetKeyDown(KeyCode.RightArrow)) {
			teg.stepForwardLine();
		}

		ttsspeed = GUI.HorizontalSlider(new Rect(btnx + 270, btny +4 , 70, 20), ttsspeed, -1.0f, 1.0f);
		// The slider is a base-2 exponent, so a value of 0.5 gives a rate of 2^0.5, about 1.41.
		teg.adjustTtsSpeed(Mathf.Pow(2, ttsspeed));
		GUI.Label(new Rect(btnx + 343, btny, 50, 20), "速度");

		volume = GUI.HorizontalSlider(new Rect(btnx + 390, btny +4 , 70, 20), volume, 0.0f, 1.0f);
		// For example, a slider at 0.5 sets the listener volume to 0.25.
		AudioListener.volume = volume * volume;	//log補正
		GUI.Label(new Rect(btnx + 463, btny, 50, 20), "音量");

		intext = GUI.TextField(new Rect(btnx, btny + 25, 300, 20), intext);
		GUI.Label(new Rect(btnx + 305, btny + 25, 150, 20), "URLを貼ってEnterキー");

		GUIStyle linkstyle = new GUIStyle("button");
		if (GUI.Button(new Rect(btnx, btny+50, 300, 20), "スレッドをブラウザで見る", linkstyle)) {

			Application.OpenURL(urlLink);

		}
		if(GUI.Button(new Rect(btnx + 305, btny+50, 20, 20), "？")) {
			Application.OpenURL("http://quavaren.example/2chconv");
		}

	}	//OnGUI

	/// <summary>
	/// Gets HTML from a web address or a local path and converts it with arc.conv, then raises
	/// flagGoPlay; each failure instead fills tvmlscriptmessage, raises flagGoDefaultPlay and ends.
	/// </summary>
	IEnumerator secarcconv(string url) {
		string html = string.Empty;
		if(!url.StartsWith("http://") && !url.StartsWith("https://")) {


			if(url.StartsWith("file:///")) {

				url = url.Substring(8);

			}

			if(File.Exists(url)) {
				html = File.ReadAllText(url);
			}
			else {
				tvmlscriptmessage = tvmlscriptaux + "character:talk(name=A, text=\"ファイルが無いみたいです\")\n";
				flagGoDefaultPlay = true;
				yield break;
			}
		}
		else {
			WWW www = new WWW (url);

			//10秒でタイムアウトする。
			float starttime = Time.fixedTime;		//今はStart()からの秒数
			// Waits one frame per loop until the download completes, and gives up once more than
			// 10 seconds of Time.fixedTime have passed.
			while(!www.isDone) {
				if(Time.fixedTime - starttime > 10) {
					www.Dispose();
					tvmlscriptmessage = tvmlscriptaux + "character:talk(name=A, text=\"タイムアウトしました。ネットが遅いみたいです\")\n";
					flagGoDefaultPlay = true;
					yield break;
				}
				yield return null;
			}

			if(!string.IsNullOrEmpty(www.error)) {
				www.Dispose();
				tvmlscriptmessage = tvmlscriptaux + "character:talk(name=A, text=\"WWWがなんかエラーですね\")\n"
				+ "character:talk(name=A, text=\"ネットがつながってない？\")\n";
				tvmlscriptmessage += "character:talk(name=A, text=\"あるいは、ひょっとすると２ちゃんねるscの仕様が変わったかも\")\n"
					+ "character:talk(name=A, caption=\"その場合、詳しくは？ボタンを押してみてください\", text=\"その場合、詳しくはヘルプボタンを押してみてください\")\n";
				
				flagGoDefaultPlay = true;
				yield break;
			}

			html = www.text;

			//文字コード変更(UTFはUTF-8ではダメ。UTF_8でないといけない)
			System.Text.Encoding src = System.Text.Encoding.GetEncoding("UTF-8");
			System.Text.Encoding dest = System.Text.Encoding.GetEncoding("Shift_JIS");

			// The text goes to UTF-8 bytes, then to Shift_JIS bytes, then back to a string;
			// characters with no Shift_JIS form come back as replacement characters.
			byte[] temp = src.GetBytes(html);

			//UTF8からS-JISに	
			byte[] sjis_bytes = System.Text.Encoding.Convert(src, dest, temp);
			html = dest.GetString(sjis_bytes);

			www.Dispose();

			// Only web sources set urlLink, so after a local file the browser button keeps the
			// previous address.
			urlLink = url;

		}

		tvmlscript = arc.conv(html);

		// arc.conv reports failure by returning the literal text "ERROR".
		if(tvmlscript == "ERROR") {
		
			tvmlscriptmessage = tvmlscriptaux + "character:talk(name=A, text=\"スレッドのHTML解析に失敗している可能性が大です\")\n";
			tvmlscriptmessage += "character:talk(name=A, text=\"ひょっとすると２ちゃんねるscの仕様が変わったかもしれません\")\n"
				+ "character:talk(name=A, caption=\"詳しくは？ボタンを押してみてください\", text=\"詳しくはヘルプボタンを押してみてください\")\n";
			flagGoDefaultPlay = true;
			yield break;
		}

		flagGoPlay = true;

	}
	
	/// <summary>
	/// Downloads the news index, picks a thread with more than 50 replies and hands its address to
	/// Update through urlLink and flagGetUrl.
	/// </summary>
	IEnumerator get2chNewsThread()	{

		string url = "http://hayabusa3.2ch.sc/news/";
		string sureurl = string.Empty;
		string html = string.Empty;

		WWW www = new WWW (url);

		float starttime = Time.fixedTime;
		while(!www.isDone) {
			if(Time.fixedTime - starttime > 10) {
				www.Dispose();
				tvmlscriptmessage = tvmlscriptaux + "character:talk(name=A, text=\"タイムアウトしました。ネットが遅いみたいです\")\n";
				flagGoDefaultPlay = true;
				yield break;
			}
			yield return null;
		}

		if(!string.IsNullOrEmpty(www.error)) {
			www.Dispose();
			tvmlscriptmessage = tvmlscriptaux + "character:talk(name=A, text=\"WWWがなんかエラーですね\")\n"
				+ "character:talk(name=A, text=\"ネットがつながってない？\")\n";
			tvmlscriptmessage += "character:talk(name=A, text=\"あるいは、ひょっとすると２ちゃんねるscの仕様が変わったかも\")\n"
				+ "character:talk(name=A, caption=\"その場合、詳しくは？ボタンを押してみてください\", text=\"その場合、詳しくはヘルプボタンを押してみてください\")\n";
			flagGoDefaultPlay = true;
			yield break;
		}

		html = www.text;

		www.Dispose();

		// Takes the text between the fourth and fifth table tags; if the page has fewer tables,
		// the group is empty and the search below ends with the no-thread message.
		Match mm = Regex.Match(html, @"<table(.*?)<table(.*?)<table(.*?)<table(.*?)<table", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		string tmp = mm.Groups[4].Value;

		int[] resnum = new int[100];
		string[] surenum = new string[100];

		int i = 0;

		// The first pattern collects thread ids from the links and the second collects the reply
		// count in parentheses; both lists are filled in page order, and numthr comes from the
		// second.
		foreach( Match m in Regex.Matches(tmp, @"<a href=""\.\./test/read.cgi/news/(.+?)/l50""", RegexOptions.Singleline | RegexOptions.IgnoreCase)) {
			surenum[i] = m.Groups[1].Value;
			i ++;
		}

		i = 0;
		foreach( Match m in Regex.Matches(tmp, @"<a href=(.*?)target=""body""(.*?)\(([0-9]+)\)</a>", RegexOptions.Singleline | RegexOptions.IgnoreCase)) {
			resnum[i] = int.Parse(m.Groups[3].Value);
			i ++; 
		}

		int numthr = i;

		//ここまで用意できれば後は簡単です

		int startsearch = 0;

		// If memsurenum is not found, the search starts from index 0.
		for(i = 0; i < numthr; i ++) {
			if(surenum[i] == memsurenum) break;
		}
		startsearch = i;
		if(i == numthr) {
			startsearch = 0;
		}

		int final = 0;
		int j;
		// Example: numthr 5, counts {60,10,70,20,55}, last thread at index 2: indexes 3 and 4 are
		// checked and 4 is chosen; if the last thread was at 4, the second pass from 0 chooses 0.
		for(j = startsearch + 1; j < numthr; j ++) {
			if(resnum[j] > 50) break;
		}
		final = j;
		if(j == numthr) {
			for(j = 0; j < numthr; j ++) {
				if(resnum[j] > 50) break;
			}
			final = j;
		}
		if(final >= numthr) {
			tvmlscriptmessage = tvmlscriptaux + "character:talk(name=A, text=\"50レスを超えるスレッドが無いみたいです\")\n";
			flagGoDefaultPlay = true;
			yield break;
		}

		sureurl = "http://hayabusa3.2ch.sc/test/read.cgi/news/" + surenum[final] + "/";

		memsurenum = surenum[final];

		urlLink = sureurl;
		flagGetUrl = true;

	}

	/// <summary>
	/// Overwrites the file with XML in UTF-8 without a byte-order mark.
	/// </summary>
	void writesetting()
	{
		System.Xml.Serialization.XmlSerializer serializer = 
			new System.Xml.Serialization.XmlSerializer(typeof(Settings));
		System.IO.StreamWriter sw = new System.IO.StreamWriter(
			settingfileName,
			false, 
			new System.Text.UTF8Encoding(false));
		serializer.Serialize(sw, appSettings);
		//閉じる
		sw.Close();
	}
	
	/// <summary>
	/// XmlResolver is null, so external references in the XML are not resolved. A file that fails
	/// to deserialize leaves the Settings object created in Start, while I/O errors are not caught.
	/// </summary>
	void readsetting()
	{
		System.Xml.Serialization.XmlSerializer serializer = 
			new System.Xml.Serialization.XmlSerializer(typeof(Settings));
		System.IO.StreamReader sr = new System.IO.StreamReader(
			settingfileName,
			new System.Text.UTF8Encoding(false));
		System.Xml.XmlReaderSettings xmlsettings = new System.Xml.XmlReaderSettings();
		xmlsettings.XmlResolver = null;
		System.Xml.XmlReader xr = System.Xml.XmlReader.Create(sr, xmlsettings);
		try {
			appSettings = (Settings)serializer.Deserialize(xr);
		}
		catch(InvalidOperationException) {
			//壊れたファイルは読まず、初期値のまま
		}
		finally {
			//ファイルを閉じる
			xr.Close();
			sr.Close();
		}

	}

	/// <summary>
	/// A public parameterless constructor and public get/set properties let XmlSerializer rebuild
	/// it; its defaults match the 1.0 and 0.0 used in Start.
	/// </summary>
	public class Settings
	{
		private float _volume;
		private float _speed;

		public Settings()
		{
			_volume = 1.0f;
			_speed = 0.0f;
		}
		
		public float Volume
		{
			set
			{
				_volume = value;
			}
			get
			{
				return _volume;
			}
		}
		public float Speed
		{
			set
			{
				_speed = value;
			}
			get
			{
				return _speed;
			}
		}
	}

}
