/*
 * Turns text into speech through a native synthesizer library and derives a lip-sync level from
 * the audio as it plays. SetVoice sets the voice name, speed, gain and filter strength. Speak
 * hands trimmed text to the native side, copies the returned WAV bytes out, releases the native
 * result and plays the left channel as a mono clip. On every frame, Update measures the energy of
 * a short window at the playback position, smooths it with a one-pole filter and exposes it
 * through GetLipsync. When playback ends, the clip and its holder object are rebuilt and IsSpeak
 * turns false. Start must run before Speak, since it creates the AudioSource and initializes the
 * native engine.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.InteropServices;

using WWUtils.Audio;

public class ZTts : MonoBehaviour {

	// LipSync - LPF Filter Setting.
	public float coeffLPF = 0.9f;
	public float levelAdj = 0.7f;

	float lipsynclevel = 0.0f;
	AudioSource Source01;
	float previousValue = 0;

	// Speech Synthesis
	int voiceType = 0;
	bool statusSpeak = false;
	bool preisTalking;
	GameObject odt;
	string  voice = string.Empty;
	int  speed = 100;
	float[]  samples;

	public  float  audioLevel = 0;
	float  PreaudioLevel = 0;

	/// <summary>
	/// Length in samples of the energy window read from the clip for each measurement.
	/// </summary>
	int  qSamples = 400;
	
	/// <summary>
	/// Left at zero in this class, so the window length stays at qSamples (400 samples); a nonzero
	/// value would scale the window against 44100 Hz.
	/// </summary>
	int  Sampling_Rate = 0;


	                                                     float  lipsyncLevel = 0.0f;
	float AdjustVoiceLPF = 0.8f;		//ボイスのLPF補正値
	float AdjustVoiceLevel = 5.0f;		//ボイスのゲイン補正値
	float  adjustLipsyncLevel = 0.0f;	//リップシンクレベル調整値
	
	
	//ボイスごとのリップシンクレベル調整値==========
	float lipsyncLevel_Default		= 1.0f;	//デフォルト

	float lipsyncLevel_Talkfile		= 2.0f;	//トークファイル再生
	
	//AquesTalk系
	float lipsyncLevel_aq_f1c			= 0.55f;	//女性
	float lipsyncLevel_aq_f3a			= 0.75f;
	float lipsyncLevel_aq_huskey		= 7.0f;
	float lipsyncLevel_aq_m4b			= 1.0f;
	float lipsyncLevel_aq_mf1			= 1.0f;
	float lipsyncLevel_aq_rb2			= 2.0f;
	float lipsyncLevel_aq_rb3			= 2.0f;
	float lipsyncLevel_aq_rm			= 0.3f;
	float lipsyncLevel_aq_robo			= 2.0f;
	float lipsyncLevel_aq_yukkuri		= 1.0f;
	
	//AquesTalkpi系
	float lipsyncLevel_ar_f4		= 0.4f;	//女性
	float lipsyncLevel_ar_m5		= 0.6f;
	float lipsyncLevel_ar_mf2		= 0.5f;
	float lipsyncLevel_ar_rm3		= 0.4f;
	//==============================================



	// aquestalk
	private WWUtils.Audio.WAV wav;
	
	[DllImport("ttscaller")]
	public static extern void initAquestalk();
	[DllImport("ttscaller")]
	public static extern int calcAquestalk( string text, string voice, int speed );
	[DllImport("ttscaller")]
	public static extern int calcAquestalkKigou( string text, string voice, int speed );
	[DllImport("ttscaller")]
	public static extern int copyAquestalk( byte[] b, int size );
	[DllImport("ttscaller")]
	public static extern int deleteAquestalk();

	int[] calpis_st;
	int calpis_tt;
	int calpis_num;

	int tobi;
	public float wc;

	void Start()
	{
		// The AudioSource sits on its own GameObject so that Speak_ can destroy and recreate the
		// pair after each utterance.
		odt = new GameObject();
		Source01 = odt.AddComponent<AudioSource>();
		
		statusSpeak = false;

		voice = string.Empty;
		speed = 100;
		
		initAquestalk();
		
		calpis_num = 5;
		calpis_st = new int[calpis_num];
		for( int z = 0; z < calpis_num; z++ ){
			calpis_st[z] = 60;
		}
		calpis_tt = 0;
		
		tobi = 0;
		PreaudioLevel = 0;
		audioLevel = 0;

		// Start-up defaults: a gain of 8 equals what SetVoice gives for adjlevel 1, and an LPF of
		// 0.85 keeps 85 percent of the previous filter state at each step.
		adjustLipsyncLevel = 1f;
		AdjustVoiceLPF = 0.85f;		//ボイスのLPF補正値
		AdjustVoiceLevel = 8.0f;	//ボイスのゲイン補正値
	}
	

	//ボイスの種類指定
	public void SetVoice( string voicetype, float speed, float adjlevel, float adjlpf ){
		
		voice = voicetype;

		
		//ボイスによってリップシンクレベルを変更する
		if( voice.StartsWith("aq_f1c") ){
			adjustLipsyncLevel = lipsyncLevel_aq_f1c;
		}
		else if( voice.StartsWith("aq_f3a") ){
			adjustLipsyncLevel = lipsyncLevel_aq_f3a;
		}
		else if( voice.StartsWith("aq_huskey") ){
			adjustLipsyncLevel = lipsyncLevel_aq_huskey;
		}
		else if( voice.StartsWith("aq_m4b") ){
			adjustLipsyncLevel = lipsyncLevel_aq_m4b;
		}
		else if( voice.StartsWith("aq_mf1") ){
			adjustLipsyncLevel = lipsyncLevel_aq_mf1;
		}
		else if( voice.StartsWith("aq_rb2") ){
			adjustLipsyncLevel = lipsyncLevel_aq_rb2;
		}
		else if( voice.StartsWith("aq_rb3") ){
			adjustLipsyncLevel = lipsyncLevel_aq_rb3;
		}
		else if( voice.StartsWith("aq_rm") ){
			adjustLipsyncLevel = lipsyncLevel_aq_rm;
		}
		else if( voice.StartsWith("aq_robo") ){
			adjustLipsyncLevel = lipsyncLevel_aq_robo;
		}
		else if( voice.StartsWith("aq_yukkuri") ){
			adjustLipsyncLevel = lipsyncLevel_aq_yukkuri;
		}
		
		else if( voice.StartsWith("ar_f4") ){
			adjustLipsyncLevel = lipsyncLevel_ar_f4;
		}
		else if( voice.StartsWith("ar_m5") ){
			adjustLipsyncLevel = lipsyncLevel_ar_m5;
		}
		else if( voice.StartsWith("ar_mf2") ){
			adjustLipsyncLevel = lipsyncLevel_ar_mf2;
		}
		else if( voice.StartsWith("ar_rm3") ){
			adjustLipsyncLevel = lipsyncLevel_ar_rm3;
		}
		
		else{
			adjustLipsyncLevel = lipsyncLevel_Default;
		}
		
		
		// Speed is truncated to an int, so 99.9 becomes 99; Speak multiplies it again by adjspeed.
		this.speed = (int)speed;

		// The gain is scaled so that adjlevel 1 gives 8, the Start default; adjlpf must stay below
		// 1, because calcLipsync multiplies the level by 1 minus it.
		AdjustVoiceLevel = (adjlevel * 8);
		AdjustVoiceLPF = adjlpf;
	}
	
	//セリフの再生開始
	public void Speak( string text, float adjspeed ){

		// Only the exact empty string returns here; whitespace-only text passes and becomes empty
		// after Trim.
		if (System.String.Equals(text, string.Empty))
		{
			return;
		}

		bool kigouflg;

		string cutted_text = text.Trim();
		if (cutted_text.StartsWith("<aquestalk>", StringComparison.OrdinalIgnoreCase) && 
		    cutted_text.EndsWith("</aquestalk>", StringComparison.OrdinalIgnoreCase)) {

			// <aquestalk></aquestalkで囲まれた文章はスルー処理を行う
			kigouflg = true;

			int cbPos = cutted_text.IndexOf("<aquestalk>", StringComparison.OrdinalIgnoreCase);
			int cePos = cutted_text.LastIndexOf("</aquestalk>", StringComparison.OrdinalIgnoreCase);
			// 11 is the length of "<aquestalk>", so for "<aquestalk>abc</aquestalk>" cePos is 14
			// and the result is "abc"; tagged text then goes to calcAquestalkKigou instead of
			// calcAquestalk.
			cutted_text = cutted_text.Substring(11, cePos-11);
		}else{
			kigouflg = false;
		}


		int size;
		if( kigouflg ){
			size = calcAquestalkKigou( cutted_text, voice, (int)(speed*adjspeed) );
		}else{
			size = calcAquestalk( cutted_text, voice, (int)(speed*adjspeed) );
		}

		// A size of zero or less means nothing was produced, so the previous clip and statusSpeak
		// are left as they were.
		if( size <= 0 ) return;
		byte[] bv = new byte[size];
		// The bytes are copied out first, then deleteAquestalk discards the native result.
		copyAquestalk( bv, size );
		deleteAquestalk();
		
		wav = new WWUtils.Audio.WAV(bv);
		
		
		// Only the left channel is used, so the clip is mono at the WAV's own sample rate.
		AudioClip AqClip = AudioClip.Create("speech", wav.SampleCount, 1, wav.Frequency, false, false);
		AqClip.SetData(wav.LeftChannel, 0);
		// The old clip is destroyed before it is replaced, so clips don't pile up across
		// utterances.
		if( Source01.clip != null ) DestroyImmediate(Source01.clip, false);
		Source01.clip = AqClip;
		Source01.Play();
		
		// Clearing the filter state keeps the previous utterance's level from bleeding into the
		// new one.
		PreaudioLevel = 0;
	
		statusSpeak = true;
	}
	
	//Tts状態の取得（true:発生中、false:発生停止）
	public bool IsSpeak()
	{
		return  statusSpeak;
	}
		
	//Lipsyncの取得
	public float GetLipsync()
	{
		return  lipsynclevel;
	}

	
	//Lipsyncの取得
	void Speak_()
	{
		calcLipsync();
		
		// Teardown runs only on the frame where playback goes from playing to not playing, as
		// tracked by preisTalking, so it happens once per finished or stopped utterance.
		if(Source01.isPlaying) {
		}
		else {
			if(preisTalking) {
				DestroyImmediate(Source01.clip, false);
				Destroy(odt);
				odt = new GameObject();
				Source01 = odt.AddComponent<AudioSource>();
				
				statusSpeak = false;
			}
		}
		preisTalking = Source01.isPlaying;
	}

	//Stop
	public void Stop ()
	{
		// Stop clears statusSpeak at once; the next Update sees playback stopped and rebuilds the
		// source, just as after a natural end.
		if( Source01 != null ){
			Source01.Stop();
		}
		statusSpeak = false;
	}
	
	//pause
	public void Pause ()
	{
		if( Source01 != null ){
			Source01.Pause();
		}
	}
	//resume
	public void Resume ()
	{
		if( Source01 != null ){
			Source01.UnPause();
		}
	}

	void Update ()
	{
		Speak_();
	}


	//--------------------------------------MakeWave-
	public void calcLipsync()
	{
		if (wav == null)
		{
			lipsynclevel = 0;
			return;
		}
		if (!Source01.isPlaying)
		{
			lipsynclevel = 0;
			return;
		}


		// FPS stays 1 when deltaTime is zero, which sends the frame down the per-frame branch.
		int FPS = 1;
		if (Time.deltaTime != 0) {
			FPS = (int)(1f / Time.deltaTime);
		}
		
		int rsmpl = 1;

		//Make Wave

		//フレームレートが120以上ならば、処理を間引く
		if (FPS >= 120) {
			// At high frame rates the level is measured only every rsmpl frames and held in
			// between; at 240 FPS rsmpl is 4, so tobi cycles through 0 to 3 and one frame in four
			// computes.
			rsmpl = FPS/60;
			// リップシンク精度が下がるが、フレームレートは改善する
			if( tobi == 0 ){
				// ぶつぎり処理
				int Qsamples;
				if( Sampling_Rate != 0 ){
					Qsamples = qSamples * Sampling_Rate / 44100;
				}else{
					Qsamples = qSamples;
				}

				//現在のBGMの再生位置
				int nowtime = (int)(Source01.time * wav.Frequency);
				
				float lpw = 0;
				int len = wav.LeftChannel.Length;
				// Mean square over the window that starts at the playback position; samples past
				// the clip's end add nothing, but the divisor stays Qsamples, so the level tapers
				// near the end.
				for( int a = nowtime; a < nowtime+Qsamples; a++ ){
					if( a < len ){
						lpw += wav.LeftChannel[a]*wav.LeftChannel[a];
					}
				}
				
				lpw /= Qsamples;
				audioLevel = lpw;
				
				//Adjast
				float LPF = AdjustVoiceLPF;		//ボイスのLPF補正値
				if( audioLevel > 1 ) audioLevel = 1;
				audioLevel *= AdjustVoiceLevel;		//ボイスのゲイン補正値
				
				// One-pole smoother: y = x + LPF*prev, and the output is y*(1-LPF). With LPF 0.85,
				// a steady input x settles at y = x/0.15 and an output of x, so the filter only
				// slows changes and doesn't change the steady level.
				audioLevel = audioLevel + LPF * PreaudioLevel; //LPF
				PreaudioLevel = audioLevel;
				audioLevel = audioLevel * (1 - LPF); //LPFの値でゲインとる
				
				// Example: a mean square of 0.01 times a gain of 8 gives 0.08 at steady state;
				// with the aq_huskey scale of 7.0 that becomes 0.56, and any result above 1 is
				// clamped.
				audioLevel *= adjustLipsyncLevel;
				if( audioLevel > 1 ) audioLevel = 1;
				
				//lipsync
				lipsynclevel = audioLevel;
			}
		} else {

			// ぶつぎり処理
			int Qsamples;
			// Same measurement as in the high-rate branch, but run on every frame.
			if( Sampling_Rate != 0 ){
				Qsamples = qSamples * Sampling_Rate / 44100;
			}else{
				Qsamples = qSamples;
			}
			
			//現在のBGMの再生位置
			int nowtime = (int)(Source01.time * wav.Frequency);
			
			float lpw = 0;
			int len = wav.LeftChannel.Length;
			for( int a = nowtime; a < nowtime+Qsamples; a++ ){
				if( a < len ){
					lpw += wav.LeftChannel[a]*wav.LeftChannel[a];
				}
			}
			
			lpw /= Qsamples;
			audioLevel = lpw;
			
			//Adjast
			float LPF = AdjustVoiceLPF;		//ボイスのLPF補正値
			if( audioLevel > 1 ) audioLevel = 1;
			audioLevel *= AdjustVoiceLevel;		//ボイスのゲイン補正値
			
			audioLevel = audioLevel + LPF * PreaudioLevel; //LPF
			PreaudioLevel = audioLevel;
			audioLevel = audioLevel * (1 - LPF); //LPFの値でゲインとる
			
			audioLevel *= adjustLipsyncLevel;
			if( audioLevel > 1 ) audioLevel = 1;
			
			//lipsync
			lipsynclevel = audioLevel;
		}



		// Below 120 FPS rsmpl is 1, so tobi returns to 0 on every frame; a tobi left at or above a
		// newly smaller rsmpl also wraps to 0 here.
		tobi++;
		if( tobi >= rsmpl ){
			tobi = 0;
		}
	}

}
