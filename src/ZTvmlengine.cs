/*
 * Runs TVML scripts inside a Unity scene. playScript splits the text into lines, and Update calls
 * sequencer once per frame; sequencer feeds one line at a time to ZParser until it yields a Doit,
 * then hands that to trigger. trigger looks up the named actor, narrator, camera, drawing or sound
 * in its database component, starts the requested action and records a per-action wait flag. After
 * each step, waiting() combines the busy status of every action whose wait flag is set, and no
 * further line is read while it returns true. Awake must run before Start, which registers tagged
 * scene objects; play, pause, stop, stepForwardLine and reset let a host control the run.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

// Tvml engine for TVML-CG Browser

public class ZTvmlengine : MonoBehaviour 
{
	/// <summary>
	/// Turns one script line into a Doit; sequencer treats a null result as a line with no command
	/// and moves past it.
	/// </summary>
	private ZParser parser = null;
	/// <summary>
	/// Last command taken from the script; sequencer sets it to null before reading so its read
	/// loop runs at least once.
	/// </summary>
	private Doit doit = null;

	private bool flagplay = false; // true is play now
	private bool flagwait = false; // tvmlscript wait or no-wait
	private bool flagpause = false; // pause or play again to play
	/// <summary>
	/// Script lines produced by playScript; sequencer reads it by index, and it stays null until
	/// playScript is first called.
	/// </summary>
	private string[] tvmlscript;
	private int linenumber;

	// objects
	private ZActorDB actordb = null;
	private ZNarratorDB narratordb = null;
	private ZCameraDB cameradb = null;
	private ZDrawing drawing = null;
	private ZSoundDB sounddb = null;
	private ZDirect direct = null;
	private ZAutomation automation = null;
	/// <summary>
	/// Static, so it is shared by every instance; each Awake overwrites it with its own
	/// GameObject's component, and with two engines the last one to wake is the one held here.
	/// </summary>
	public static TDrawingDB drawingdb = null;

	/// <summary>
	/// Shared in the same way as drawingdb; trigger hands this static reference to actor.Mocap and
	/// uses it for openmocap.
	/// </summary>
	public static ZActorMocap mocapdb = null;

	/// <summary>
	/// Set by stepForwardLine and consumed by the next waiting() call, which then reports no wait
	/// exactly once.
	/// </summary>
	private bool flagstepforward = false;
	/// <summary>
	/// Talk-speed multiplier passed to each character Talk call; Start sets it to 1.0,
	/// adjustTtsSpeed changes it, and narrator talk does not use it.
	/// </summary>
	private float adjtalkspeed;

	/// <summary>
	/// Unity creates MonoBehaviours itself; setup happens in Awake and Start rather than here.
	/// </summary>
	public ZTvmlengine()
	{
	}


	/// <summary>
	/// Runs before Start, so the component references already exist when Start and scanTVMLObjects
	/// use them.
	/// </summary>
	void Awake() 
	{
		handleComponents ();
	}

	/// <summary>
	/// Adds each helper component to this GameObject only when it is missing, then caches the
	/// references. The adding comes first so every GetComponent in the second half finds a
	/// component.
	/// </summary>
	private void handleComponents()
	{
		if (this.GetComponent<ZActorDB>() == null) {
			this.gameObject.AddComponent<ZActorDB> ();
		}
		if (this.GetComponent<ZActorMocap>() == null) {
			this.gameObject.AddComponent<ZActorMocap> ();
		}
		if (this.GetComponent<ZCameraDB>() == null) {
			this.gameObject.AddComponent<ZCameraDB> ();
		}
		if (this.GetComponent<ZDirect>() == null) {
			this.gameObject.AddComponent<ZDirect> ();
		}
		if (this.GetComponent<ZAutomation>() == null) {
			this.gameObject.AddComponent<ZAutomation> ();
		}
		if (this.GetComponent<ZNarratorDB>() == null) {
			this.gameObject.AddComponent<ZNarratorDB> ();
		}
		if (this.GetComponent<ZSoundDB>() == null) {
			this.gameObject.AddComponent<ZSoundDB> ();
		}
		if (this.GetComponent<ZParser>() == null) {
			this.gameObject.AddComponent<ZParser> ();
		}
		if (this.GetComponent<TDrawingDB>() == null) {
			this.gameObject.AddComponent<TDrawingDB> ();
		}
		if (this.GetComponent<ZDrawing>() == null) {
			this.gameObject.AddComponent<ZDrawing> ();
		}
		parser = this.GetComponent<ZParser>();
		actordb = this.GetComponent<ZActorDB>();
		narratordb = this.GetComponent<ZNarratorDB>();
		cameradb = this.GetComponent<ZCameraDB>();
		drawing = this.GetComponent<ZDrawing>();
		direct = this.GetComponent<ZDirect>();
		mocapdb = this.GetComponent<ZActorMocap>();
		sounddb = this.GetComponent<ZSoundDB>();
		automation = this.GetComponent<ZAutomation>();
		drawingdb = this.GetComponent<TDrawingDB> ();
	}

	/// <summary>
	/// Registers scene objects by tag: each object tagged tvmlactor, tvmlnarrator or tvmlcamera
	/// gets the components its role needs, added only when absent, and is then added to the
	/// matching database. In this class it is called only from Start, so an object tagged later is
	/// not registered here. Unity's FindGameObjectsWithTag returns only active objects.
	/// </summary>
	private void scanTVMLObjects() 
	{
		GameObject[] gos;

		// tvmlactor
		gos = GameObject.FindGameObjectsWithTag("tvmlactor");
		foreach (GameObject go in gos) {
			// Actors need an AudioSource and ZTts for speech, plus pose and model components;
			// components already present are kept.
			if (go.GetComponent<AudioSource>() == null) {
				go.AddComponent<AudioSource>();
			}
			if (go.GetComponent<ZActor>() == null) {
				go.AddComponent<ZActor>();
			}
			if (go.GetComponent<ZTts>() == null) {
				go.AddComponent<ZTts>();
			}
			if (go.GetComponent<ZActorPose>() == null) {
				go.AddComponent<ZActorPose>();
			}
			if (go.GetComponent<Modelinfo>() == null) {
				go.AddComponent<Modelinfo>();
			}
			// AddActor runs after the components are added, so the database can rely on them being
			// there.
			actordb.AddActor(go);
		}

		// tvmlnarrator
		gos = GameObject.FindGameObjectsWithTag("tvmlnarrator");
		foreach (GameObject go in gos) {
			if (go.GetComponent<AudioSource>() == null) {
				go.AddComponent<AudioSource>();
			}
			if (go.GetComponent<ZNarrator>() == null) {
				go.AddComponent<ZNarrator>();
			}
			if (go.GetComponent<ZTts>() == null) {
				go.AddComponent<ZTts>();
			}
			narratordb.AddNarrator(go);
		}

		// tvmlcamera
		gos = GameObject.FindGameObjectsWithTag("tvmlcamera");
		foreach (GameObject go in gos) {
			if (go.GetComponent<ZCamera>() == null) {
				go.AddComponent<ZCamera>();
			}
			// Camera and AudioListener are added if missing, so each registered camera object can
			// render and receive audio.
			if (go.GetComponent<Camera>() == null) {
				go.AddComponent<Camera>();
			}
			if (go.GetComponent<AudioListener>() == null) {
				go.AddComponent<AudioListener>();
			}
			cameradb.AddCamera(go);
		}
	}

	/// <summary>
	/// Order matters: objects are scanned and registered first, so setDefaultCamera and the
	/// automation reset see the cameras and actors that were found.
	/// </summary>
	private void Start ()
	{
		// searching base objects
		scanTVMLObjects();

		// camera
		cameradb.setDefaultCamera();

		// automation (reset)
		automation.ResetAuto();

		// parser
		parser.resetParser ();

		flagpause = false;

 		// The multiplier stays at 1.0 until adjustTtsSpeed changes it.
 		adjtalkspeed = 1.0f;
	}
	
	/// <summary>
	/// Each frame runs one sequencer step, so at most one command is triggered per frame; a script
	/// of ten commands with no waits needs at least ten frames.
	/// </summary>
	void Update () 
	{
		sequencer();
	}

	public void playScript(String text)
	{
		tvmlscript = text.Split('\n');
		flagplay = true;
		flagwait = false;
		flagpause = false;
		linenumber = 0;
		clearWaitingAll ();
	}

	public void play()
	{
		flagplay = true;
		flagpause = false;
		for (int i = 0; i < actordb.num; i++) {
			ZActor actor = actordb.getActorById (i);
			actor.resumeTTS ();
		}
	}

	public void stop()
	{
		flagplay = false;
		flagwait = false;
		linenumber = 0;
		clearWaitingAll ();
		parser.resetParser ();
	}

	/// <summary>
	/// sequencer returns early while this flag is set, so no line is read and no wait is
	/// re-evaluated; each actor's TTS is paused. linenumber and the wait flags are kept for play.
	/// </summary>
	public void pause()
	{
		flagpause = true;
		for (int i = 0; i < actordb.num; i++) {
			ZActor actor = actordb.getActorById (i);
			actor.pauseTTS ();
		}
	}

	public bool getStatusPlay()
	{
		return flagplay;
	}

	/// <summary>
	/// Applies the same viewport rectangle to the cameras and the drawing layer; the drawing
	/// database receives only the width and height.
	/// </summary>
	public void setPlayerViewPortRect(float x, float y, float width, float height)
	{
		cameradb.setViewPortRect (x, y, width, height);
		drawing.setViewPortRect (x, y, width, height);
		drawingdb.UpdateServer (width, height);
	}

	/// <summary>
	/// Because linenumber is incremented before parsing, this is the count of lines consumed, which
	/// equals the 1-based number of the last line read.
	/// </summary>
	public int getLinenumber()
	{
		return linenumber;
	}

	/// <summary>
	/// Skips the current wait: the next waiting() call returns false once, so the following frame
	/// reads the next command. Actor speech is stopped as well, so a talk in progress does not
	/// carry on under the next line.
	/// </summary>
	public void stepForwardLine()
	{
		this.flagstepforward = true;
		this.stopTtsSpeaking ();
	}

	/// <summary>
	/// Only actors registered in actordb are stopped; narrators are not touched here.
	/// </summary>
	public void stopTtsSpeaking()
	{
		for (int i = 0; i < actordb.num; i++) {
			ZActor actor = actordb.getActorById (i);
			if (actor != null) {
				actor.stopTTS ();
			}
		}
	}

	/// <summary>
	/// Read when a character talk command runs, so the new value applies to talks triggered after
	/// this call.
	/// </summary>
	public void adjustTtsSpeed(float speed)
	{
		this.adjtalkspeed = speed;
	}

	/// <summary>
	/// Returns the scene to its initial state. Waits and statuses are cleared first; then every
	/// registered actor, narrator and camera is reset, the default camera is selected again, and
	/// the sound, mocap, automation and drawing databases are reset. A direct reset line calls this
	/// from trigger while the script keeps playing.
	/// </summary>
	public void reset()
	{
		clearWaitingAll ();
		clearStatusAll ();

		// reset actor
		for (int n = 0; n < actordb.num; n++) {
			ZActor actor = actordb.getActorById (n);
			actor.reset ();
		}
		// reset narrator
		for (int n = 0; n < narratordb.num; n++) {
			ZNarrator narrator = narratordb.getNarratorById (n);
			narrator.reset ();
		}
		// reset camera
		for (int n = 0; n < cameradb.num; n++) {
			ZCamera camera = cameradb.getCameraById (n);
			camera.reset ();
		}
		// Done after the camera resets so that a camera is active again.
		cameradb.setDefaultCamera ();

		// reset sound
		sounddb.reset();

		// mocapdb
		mocapdb.reset();

		// ZAutomation
		automation.ResetAuto ();

		// drawing
		drawingdb.Reset ();
	}

	/// <summary>
	/// Clears the per-object status of every registered actor, narrator, camera and sound, of each
	/// non-null drawing held by the drawing server, and of the direct component.
	/// </summary>
	public void clearStatusAll()
	{
		// clear status actor
		for (int n = 0; n < actordb.num; n++) {
			ZActor actor = actordb.getActorById (n);
			actor.clearStatus ();
		}
		// clear status narrator
		for (int n = 0; n < narratordb.num; n++) {
			ZNarrator narrator = narratordb.getNarratorById (n);
			narrator.clearStatus ();
		}
		// clear status camera
		for (int n = 0; n < cameradb.num; n++) {
			ZCamera camera = cameradb.getCameraById (n);
			camera.clearStatus ();
		}
		// clear status sound
		for (int n = 0; n < sounddb.num; n++) {
			ZSound sound = sounddb.getSoundById (n);
			sound.clearStatus ();
		}
        // clear status drawing
        System.Collections.Generic.List<TDrawing> drawingserver = drawingdb.DrawingServer;
        foreach (TDrawing draw in drawingserver)
        {
            if (draw != null)
            {
                draw.clearStatus();
            }
        }
        // clear status direct
        direct.clearStatus ();
	}

	/// <summary>
	/// Drops every wait so waiting() has nothing to hold on to; for drawings it sets the async move
	/// and fade flags to false, because those are what waiting() checks for them.
	/// </summary>
	public void clearWaitingAll()
	{
		// clear waiting actor
		for (int n = 0; n < actordb.num; n++) {
			ZActor actor = actordb.getActorById (n);
			actor.clearWaiting ();
		}
		// clear waiting narrator
		for (int n = 0; n < narratordb.num; n++) {
			ZNarrator narrator = narratordb.getNarratorById (n);
			narrator.clearWaiting ();
		}
		// clear waiting camera
		for (int n = 0; n < cameradb.num; n++) {
			ZCamera camera = cameradb.getCameraById (n);
			camera.clearWaiting ();
		}
		// clear waiting sound
		for (int n = 0; n < sounddb.num; n++) {
			ZSound sound = sounddb.getSoundById (n);
			sound.clearWaiting ();
		}
        // clear waiting drawing
		System.Collections.Generic.List<TDrawing> drawingserver = drawingdb.DrawingServer;
		foreach (TDrawing draw in drawingserver) {
            draw.setMoveAsync(false);
            draw.setFadeAsync(false);
        }
        // clear waiting direct
		direct.clearWaiting ();
	}

	/// <summary>
	/// Does nothing while stopped or paused. When no wait is pending, it reads lines until the
	/// parser returns a command, so lines without a command are used up in the same frame, then
	/// triggers that one command; reaching the end of the script ends playback. It then recomputes
	/// flagwait, so an action marked to wait holds the script from the frame it starts.
	/// </summary>
	private void sequencer() 
	{
		if (flagplay == false) {
			return;
		}

		if (flagpause == true) {
			return;
		}

		// no waiting
		if (flagwait == false) {
			// Reset to null so the read loop runs; a leftover non-null value would let the
			// previous command be triggered again.
			doit = null;
			while (doit == null) {
				// At the end of the script playback stops, and later Updates return at once until
				// playScript or play is called.
				if (linenumber >= tvmlscript.Length) {
					flagplay = false; 
					flagwait = false;
					return;
				}
				string inputscript = tvmlscript [linenumber];
				// Incremented before parsing, so the index already points past the line now being
				// run.
				linenumber++;
				doit = parser.Parser(inputscript);
			}
			trigger (doit);
		} 
		// Re-evaluated every frame while playing, including frames in which a wait was already
		// holding, so the run resumes on the first frame after all waited actions have finished.
		flagwait = waiting();
	}

	/// <summary>
	/// Returns true while any action marked to wait is still busy. For each actor motion, narrator
	/// talk, camera move and sound play or fade, the status is checked only when that item's wait
	/// flag is set, so an action started without wait never holds the script. The flags stay set
	/// after the action ends; they hold the script only while the status reports busy.
	/// </summary>
	private bool waiting()
	{
		bool wait = false;

		// A step-forward request overrides every status for this one call and is consumed here.
		if (this.flagstepforward == true) {
			this.flagstepforward = false;
			return false;
		}

		// actor
		for (int n = 0; n < actordb.num; n++) {
			ZActor actor = actordb.getActorById (n);

			// talk
			if (actor.manmove.talk.wait == true) {
				wait |= actor.IsTalk ();
			}

			// walk
			if (actor.manmove.walk.wait == true) {
				wait |= actor.IsWalk ();
			}

			// step
			if (actor.manmove.step.wait == true) {
				wait |= actor.IsStep ();
			}

			// stop
			if (actor.manmove.stop.wait == true) {
				wait |= actor.IsStop ();
			}

			// sit
			if (actor.manmove.sit.wait == true) {
				wait |= actor.IsSit ();
			}

			// stand
			if (actor.manmove.stand.wait == true) {
				wait |= actor.IsStand ();
			}

			// turn
			if (actor.manmove.turn.wait == true) {
				wait |= actor.IsTurn ();
			}

			// bow
			if (actor.manmove.bow.wait == true) {
				wait |= actor.IsBow ();
			}

			// look
			if (actor.manmove.look.wait == true) {
				wait |= actor.IsLook ();
			}

			// gaze
			if (actor.manmove.gaze.wait == true) {
				wait |= actor.IsGaze ();
			}

			// jump
			if (actor.manmove.jump.wait == true) {
				wait |= actor.IsJump ();
			}

			// open mouth
			if (actor.manmove.openmouth.wait == true) {
				wait |= actor.IsOpenmouth ();
			}

			// tumble
			if (actor.manmove.tumble.wait == true) {
				wait |= actor.IsTumble ();
			}

			// posture
			if (actor.manmove.pose.wait == true) {
				wait |= actor.IsPose ();
			}

			// sequencepose
			if (actor.manmove.sequencepose.wait == true) {
				wait |= actor.IsSequencepose ();
			}

			// mocap
			if (actor.manmove.mocap.wait == true) {
				wait |= actor.IsMocap ();
			}
		}

		// narrator
		for (int n = 0; n < narratordb.num; n++) {
			// A narrator has one wait flag, used for its talk.
			ZNarrator narrator = narratordb.getNarratorById (n);
			// talk
			if (narrator.wait == true) {
				wait |= narrator.IsTalk ();
			}
		}

		// camera
		for (int n = 0; n < cameradb.num; n++) {
			// For cameras only a move is checked.
			ZCamera camera = cameradb.getCameraById (n);
			// move
			if (camera.cammove.move.wait == true) {
				wait |= camera.IsMove ();
			}
		}

		// sound
		for (int n = 0; n < sounddb.num; n++) {
			// A sound has separate wait flags for play and for fade, and each is checked against
			// its own status.
			ZSound sound = sounddb.getSoundById (n);
			if (sound.waitPlay == true) {
				wait |= sound.IsPlay ();
			}
			if (sound.waitFade == true) {
				wait |= sound.IsFade ();
			}
		}

        // drawing
		System.Collections.Generic.List<TDrawing> drawingserver = drawingdb.DrawingServer;
		// A drawing holds the script while an async move or fade is running. Any SETIMAGE drawing
		// also holds it while GetStatusTexture returns false, whether or not the command asked to
		// wait.
		foreach (TDrawing draw in drawingserver) {
			if (draw.getMoveAsync () && draw.getStatusMove ()) {
				wait = true;
			}
			if (draw.getFadeAsync () && draw.getStatusFade ()) {
				wait = true;
			}
			if (!draw.GetStatusTexture () && draw.Type == DRAWING_TYPE.SETIMAGE) {
				wait = true;
			}
        }
        // direct
        wait |= direct.IsWait ();

		return wait;
	}

	// search the param value having the specified name
	private Parameter getParameter(Doit doit, string name)
	{
		// Linear search by parameter name. When no name matches, the loop ends with n equal to the
		// array length, and the last parameter is returned instead of null.
		int n = 0;
		for (n = 0; n < doit.parameter.Length; n++) {
			if (doit.parameter [n].name == name) {
				return doit.parameter [n];
			}
		}
		return doit.parameter [n - 1];
	}

	/// <summary>
	/// Dispatches one command by eventname and then by commandname through a chain of independent
	/// if tests; a command has one name, so at most one branch does work. The object name is
	/// resolved before the command test, and branches that need the object return early when it is
	/// unknown, so such a line does nothing. The wait_* commands only set the matching wait flag to
	/// true, so an action started earlier without wait can be waited for at a later line.
	/// </summary>
	private void trigger(Doit doit)
	{
		// character
		if (doit.eventname == "character") {
			ZActor actor = null;
			// actor may be null here; every branch that uses it checks for null, and openmocap
			// does not use it.
			string name = getParameter (doit, "name").cval;
			actor = actordb.GetActorByName (name);

			// speak
			if (doit.commandname == "talk") {
				if (actor == null) {
					return; // unknown actor
				}
				string text = getParameter (doit, "text").cval;
				string caption = getParameter (doit, "caption").cval;
				// An empty caption means the subtitle shows the spoken text.
				if (caption == String.Empty) {
					caption = text;
				}
				bool wait = doit.wait;
				actor.Talk (text, adjtalkspeed);
				// Set after Talk starts; waiting() runs later in the same sequencer call, so the
				// flag is in place before the first check.
				actor.manmove.talk.wait = wait;
				drawing.Subtitle (caption);

			} else if (doit.commandname == "wait_talk") {
				if (actor == null) {
					return; // unknown actor
				}
				// Lets a talk that was started without wait be waited for at this later line.
				actor.manmove.talk.wait = true;
			}

			// position
			if (doit.commandname == "position") {
				if (actor == null) {
					return; // unknown actor
				}
				float x = getParameter (doit, "x").fval;
				float y = getParameter (doit, "y").fval;
				float z = getParameter (doit, "z").fval;
				float rx = getParameter (doit, "rx").fval;
				float ry = getParameter (doit, "ry").fval;
				float rz = getParameter (doit, "rz").fval;
				float scale = getParameter (doit, "scale").fval;
				string posture = getParameter (doit, "posture").cval;
				actor.Position (x, y, z, rx, ry, rz, scale, posture);
			}

			// setvoice
			if (doit.commandname == "setvoice") {
				if (actor == null) {
					return; // unknown actor
				}
				string voicetype = getParameter (doit, "voicetype").cval;
				// The default of 100 is used unless the speed parameter was given as a number.
				float speed = 100.0f;
				if (getParameter (doit, "speed").pis == E_PARSER_PARAMETER_IS.NUMBER) {
					speed = getParameter (doit, "speed").fval;
				}
				// adjustment of voice device level
				float level = getParameter (doit, "adjlevel").fval;

                // adjustment of lpf cutoff frequency
                float lpf = getParameter(doit, "adjlpf").fval;

				actor.Setvoice (voicetype, speed, level, lpf);
			}

			// visible
			if (doit.commandname == "visible") {
				if (actor == null) {
					return; // unknown actor
				}
				string visible = getParameter (doit, "switch").cval;
				// Only the exact string "on" turns it on; any other value, including an empty one,
				// gives false.
				bool sw = (visible == "on") ? true : false;
				actor.Visible (sw);
			}
				
			// gesture
			if (doit.commandname == "gesture") {
				if (actor == null) {
					return; // unknown actor
				}
				string onoff = getParameter (doit, "switch").cval;
				bool sw = (onoff == "on") ? true : false;
				string type = getParameter (doit, "type").cval;
				float speed = getParameter (doit, "speed").fval;
				float degree = getParameter (doit, "degree").fval;
				actor.Gesture (sw, type, speed, degree);
			}

			// walk
			if (doit.commandname == "walk") {
				if (actor == null) {
					return; // unknown actor
				}
				// The cast truncates, so a step of 2.7 becomes 2.
				int step = (int)getParameter (doit, "step").fval;
				float x = getParameter (doit, "x").fval;
				float z = getParameter (doit, "z").fval;
				float speed = getParameter (doit, "speed").fval;
				float stride = getParameter (doit, "stride").fval;
				float raise = getParameter (doit, "raise").fval;
				float updown = getParameter (doit, "updown").fval;
				float bodyswing = getParameter (doit, "bodyswing").fval;
				float headswing = getParameter (doit, "headswing").fval;
				float armswing = getParameter (doit, "armswing").fval;
				float waistlevel = getParameter (doit, "waistlevel").fval;

				actor.manmove.walk.wait = doit.wait;

				// Each flag is true when its parameter is not a number, which tells Walk which of
				// the values passed were not given numerically.
				bool s = (getParameter (doit, "stride").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;
				bool r = (getParameter (doit, "raise").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;
				bool ud = (getParameter (doit, "updown").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;
				bool bs = (getParameter (doit, "bodyswing").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;
				bool as_a = (getParameter (doit, "armswing").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;
				bool hs = (getParameter (doit, "headswing").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;
				bool ws = (getParameter (doit, "waistlevel").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;

				// A numeric step selects the step-count overload; otherwise the actor walks to the
				// x, z position.
				if (getParameter (doit, "step").pis == E_PARSER_PARAMETER_IS.NUMBER) {
					actor.Walk (step, speed, stride, raise, updown, bodyswing, armswing, headswing, waistlevel, s, r, ud, bs, as_a, hs, ws);
				} else {
					actor.Walk (x, z, speed, stride, raise, updown, bodyswing, armswing, headswing, waistlevel, s, r, ud, bs, as_a, hs, ws);
				}
			} else if (doit.commandname == "wait_walk") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.walk.wait = true;
			}

			// step
			if (doit.commandname == "step") {
				if (actor == null) {
					return; // unknown actor
				}
				float x = getParameter (doit, "x").fval;
				float z = getParameter (doit, "z").fval;
				float speed = getParameter (doit, "speed").fval;
				float raise = getParameter (doit, "raise").fval;
				String type = getParameter (doit, "type").cval;
				float updown = getParameter (doit, "updown").fval;
				float bodyswing = getParameter (doit, "bodyswing").fval;
				float headswing = getParameter (doit, "headswing").fval;
				float armswing = getParameter (doit, "armswing").fval;
				float waistlevel = getParameter (doit, "waistlevel").fval;

				actor.manmove.step.wait = doit.wait;

				bool r = (getParameter (doit, "raise").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;
				bool ud = (getParameter (doit, "updown").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;
				bool bs = (getParameter (doit, "bodyswing").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;
				bool as_a = (getParameter (doit, "armswing").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;
				bool hs = (getParameter (doit, "headswing").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;
				bool ws = (getParameter (doit, "waistlevel").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;

				// The vertical component is fixed at 0.
				actor.Step (x, 0F, z, speed, raise, type, updown, bodyswing, armswing, headswing, waistlevel, r, ud, bs, as_a, hs, ws);

			} else if (doit.commandname == "wait_step") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.step.wait = true;
			}

			// stop
			if (doit.commandname == "stop") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.stop.wait = doit.wait;
				actor.Stop ();
			} else if (doit.commandname == "wait_stop") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.stop.wait = true;
			}

			// sit
			if (doit.commandname == "sit") {
				if (actor == null) {
					return; // unknown actor
				}
				float speed = getParameter (doit, "speed").fval;
				float hiplevel = getParameter (doit, "hiplevel").fval;
				float hipposition = getParameter (doit, "hipposition").fval;

				bool hl = (getParameter (doit, "hiplevel").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;
				bool hp = (getParameter (doit, "hipposition").pis == E_PARSER_PARAMETER_IS.NUMBER) ? false : true;

				actor.manmove.sit.wait = doit.wait;
				actor.Sit (speed, hiplevel, hipposition, hl, hp);
			} else if (doit.commandname == "wait_sit") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.sit.wait = true;
			}

			// stand
			if (doit.commandname == "stand") {
				if (actor == null) {
					return; // unknown actor
				}
				float speed = getParameter (doit, "speed").fval;
				actor.manmove.stand.wait = doit.wait;
				actor.Stand (speed);
			} else if (doit.commandname == "wait_stand") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.stand.wait = true;
			}
				
			// turn
			if (doit.commandname == "turn") {
				if (actor == null) {
					return; // unknown actor
				}
				float d = getParameter (doit, "d").fval;
				float speed = getParameter (doit, "speed").fval;
				string type = getParameter (doit, "type").cval;
				string mode = getParameter (doit, "mode").cval;
				actor.manmove.turn.wait = doit.wait;
				actor.Turn (d, speed, type, mode);
			} else if (doit.commandname == "wait_turn") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.turn.wait = true;
			}

			// bow
			if (doit.commandname == "bow") {
				if (actor == null) {
					return; // unknown actor
				}
				float speed = getParameter (doit, "speed").fval;
				float level = getParameter (doit, "level").fval;
				string type = getParameter (doit, "type").cval;
				actor.manmove.bow.wait = doit.wait;
				actor.Bow (speed, level, type);
			} else if (doit.commandname == "wait_bow") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.bow.wait = true;
			}

			// look
			if (doit.commandname == "look") {
				if (actor == null) {
					return; // unknown actor
				}
				string target = getParameter (doit, "target").cval;
				float speed = getParameter (doit, "speed").fval;
				String type = getParameter (doit, "type").cval;
				string track = getParameter (doit, "track").cval;
				bool wait = doit.wait;

				GameObject go = null;
				// "camera" aims at the current camera object. "lookforward" resets the gaze to
				// zero and returns without setting look.wait, so it never holds the script. Any
				// other value must name a registered actor.
				if (target == "camera") {
					go = cameradb.GetCurrentCameraByName ();
				} else if (target == "lookforward") {
					actor.Gaze (0F, 0F, 0F);
					return; 
				} else {
					go = actordb.GetGameobjectByName (target);
					if (go == null) {
						return; // unknown actor
					}
				}
				SLook looking = new SLook ();
				// Tracking stays on unless track is exactly "off".
				bool tr = true;
				if (track == "off") {
					tr = false;
				}
				looking.speed = speed;
				looking.type = type;
				looking.track = tr;
				actor.manmove.look.wait = wait;
				actor.Look (go, looking);
			} else if (doit.commandname == "wait_look") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.look.wait = true;
			}

			// gaze
			if (doit.commandname == "gaze") {
				if (actor == null) {
					return; // unknown actor
				}
				float rx = getParameter (doit, "rx").fval;
				float ry = getParameter (doit, "ry").fval;
				float rz = getParameter (doit, "rz").fval;
				float speed = getParameter (doit, "speed").fval;
				string type = getParameter (doit, "type").cval;
				string mode = getParameter (doit, "mode").cval;
				bool wait = doit.wait;
				SGaze gazing = new SGaze ();
				gazing.speed = speed;
				gazing.type = type;
				gazing.mode = mode;

				actor.manmove.gaze.wait = wait;
				actor.Gaze (rx, ry, rz, gazing);
			} else if (doit.commandname == "wait_gaze") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.gaze.wait = true;
			}

			// jump
			if (doit.commandname == "jump") {
				if (actor == null) {
					return; // unknown actor
				}
				float x = getParameter (doit, "x").fval;
				float y = getParameter (doit, "y").fval;
				float z = getParameter (doit, "z").fval;
				float d = getParameter (doit, "d").fval;
				float h = getParameter (doit, "height").fval;
				float speed = getParameter (doit, "speed").fval;
				float spin = getParameter (doit, "spin").fval;
				String mode = getParameter (doit, "mode").cval; // "dxz" or "dy"

				actor.manmove.jump.wait = doit.wait;
				actor.Jump (x, y, z, d, h, speed, spin, mode);
			} else if (doit.commandname == "wait_jump") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.jump.wait = true;
			}

			// shake
			if (doit.commandname == "shake") {
				if (actor == null) {
					return; // unknown actor
				}
				string onoff = getParameter (doit, "switch").cval;
				float degree = getParameter (doit, "degree").fval;
				bool sw = (onoff == "on") ? true : false;
				actor.Shake (sw, degree);
			}

			// openmouth
			if (doit.commandname == "openmouth") {
				if (actor == null) {
					return; // unknown actor
				}
				string onoff = getParameter (doit, "switch").cval;
				float degree = getParameter (doit, "degree").fval;
				float speed = getParameter (doit, "speed").fval;
				bool sw = (onoff == "on") ? true : false;
				actor.manmove.openmouth.wait = doit.wait;
				actor.Openmouth (sw, degree, speed);
			} else if (doit.commandname == "wait_openmouth") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.openmouth.wait = true;
			}

			// swing
			if (doit.commandname == "swing") {
				if (actor == null) {
					return; // unknown actor
				}
				string onoff = getParameter (doit, "switch").cval;
				float speed = getParameter (doit, "speed").fval;
				float degree = getParameter (doit, "degree").fval;
				string type = getParameter (doit, "type").cval; // "left or right"
				bool sw = (onoff == "on") ? true : false;
				actor.Swing (sw, speed, degree, type);
			}

			// tumble
			if (doit.commandname == "tumble") {
				if (actor == null) {
					return; // unknown actor
				}
				float rx = getParameter (doit, "rx").fval;
				float rz = getParameter (doit, "rz").fval;
				float speed = getParameter (doit, "speed").fval;
				actor.manmove.tumble.wait = doit.wait;
				actor.Tumble (rx, rz, speed);
			} else if (doit.commandname == "wait_tumble") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.tumble.wait = true;
			}

			// posture
			if (doit.commandname == "pose") {
				if (actor == null) {
					return; // unknown actor
				}
				string posture = getParameter (doit, "pose").cval;
				float speed = getParameter (doit, "speed").fval;
				string type = getParameter (doit, "type").cval;
				actor.manmove.pose.wait = doit.wait;
				actor.Pose (posture, speed, type);
			} else if (doit.commandname == "wait_pose") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.pose.wait = true;
			}

			// define posture
			if (doit.commandname == "definepose") {
				if (actor == null) {
					return; // unknown actor
				}
				string posture = getParameter (doit, "pose").cval;
				string joint = getParameter (doit, "joint").cval;
				float rx = getParameter (doit, "rx").fval;
				float ry = getParameter (doit, "ry").fval;
				float rz = getParameter (doit, "rz").fval;
				float mx = getParameter (doit, "mx").fval;
				float my = getParameter (doit, "my").fval;
				float mz = getParameter (doit, "mz").fval;
				string relative = getParameter (doit, "relative").cval;

				// The parameter kind of each value is passed as an int, so Definepose can tell how
				// each rotation and offset was written.
				int rxkind = (int)getParameter (doit, "rx").pis;
				int rykind = (int)getParameter (doit, "ry").pis;
				int rzkind = (int)getParameter (doit, "rz").pis;
				int mxkind = (int)getParameter (doit, "mx").pis;
				int mykind = (int)getParameter (doit, "my").pis;
				int mzkind = (int)getParameter (doit, "mz").pis;

				bool r;
				// Only the exact string "on" makes the pose relative.
				if (relative == "on") {
					r = true;
				} else {
					r = false;
				}
				actor.Definepose (posture, joint, rx, ry, rz, mx, my, mz, rxkind, rykind, rzkind, mxkind, mykind, mzkind, r);
			}

			// sequencepose
			if (doit.commandname == "sequencepose") {
				if (actor == null) {
					return; // unknown actor
				}
				string seqposture = getParameter (doit, "sequencepose").cval;
				float speed = getParameter (doit, "speed").fval;
				actor.manmove.sequencepose.wait = doit.wait;
				actor.Sequencepose (seqposture, speed);
			} else if (doit.commandname == "wait_sequencepose") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.sequencepose.wait = true;
			}

			// define sequence pose
			if (doit.commandname == "definesequencepose") {
				if (actor == null) {
					return; // unknown actor
				}
				string seqposture = getParameter (doit, "sequencepose").cval;
				string posture = getParameter (doit, "pose").cval;
				float speed = getParameter (doit, "speed").fval;
				string type = getParameter (doit, "type").cval;
				actor.Definesequencepose (seqposture, posture, speed, type);
			}

			// openmocap
			if (doit.commandname == "openmocap") {
				// Needs no actor; it loads a motion into the shared mocap database for later mocap
				// commands.
				string motion = getParameter (doit, "motion").cval;
				string filename = getParameter (doit, "filename").cval;
				ZTvmlengine.mocapdb.Openmocap (motion, filename);
			}

			// mocap
			if (doit.commandname == "mocap") {
				if (actor == null) {
					return; // unknown actor
				}
				string motion = getParameter (doit, "motion").cval;
				float preresettime = getParameter (doit, "preresettime").fval;
				float resettime = getParameter (doit, "resettime").fval;
				string stopmode = getParameter (doit, "stopmode").cval;
				float yscale = getParameter (doit, "yscale").fval;
				float xzscale = getParameter (doit, "xzscale").fval;
				float speed = getParameter (doit, "speed").fval;
				// repeat, from and to are truncated to int, so 3.9 becomes 3.
				int repeat = (int)getParameter (doit, "repeat").fval;
				int from = (int)getParameter (doit, "from").fval;
				int to = (int)getParameter (doit, "to").fval;
				string ydiff = getParameter (doit, "ydiff").cval;
				string jointignored = getParameter (doit, "jointignored").cval;
				// Any ydiff other than "on" leaves this false.
				bool ydiffb = false;
				if (ydiff == "on") {
					ydiffb = true;
				}
				else if (ydiff == "off") {
					ydiffb = false;
				}
				actor.manmove.mocap.wait = doit.wait;
				actor.Mocap (ZTvmlengine.mocapdb, motion, preresettime, resettime, stopmode, yscale, xzscale, speed, repeat, from, to, ydiffb, jointignored);
			} else if (doit.commandname == "wait_mocap") {
				if (actor == null) {
					return; // unknown actor
				}
				actor.manmove.mocap.wait = true;
			}

			// autogesture
			if (doit.commandname == "autogesture") {
				if (actor == null) {
					return; // unknown actor
				}
				string onoff = getParameter (doit, "switch").cval;
				string type = getParameter (doit, "type").cval;
				bool sw = (onoff == "on") ? true : false;
				// Like the other switch parameters, only the exact string "on" turns it on.
				actor.Autogesture (sw, type);
			}
		}

		// narration
		else if(doit.eventname == "narration") {
			ZNarrator narrator = null;
			string name = getParameter (doit, "name").cval;
			narrator = narratordb.GetNarratorByName(name);

			// speak
			if (doit.commandname == "talk") {
				if (narrator == null) {
					return; // unknown narrator
				}
				string text = getParameter (doit, "text").cval;
				string caption = getParameter (doit, "caption").cval;
				// Same caption fallback as character talk.
				if (caption == String.Empty) {
					caption = text;
				}
				bool wait = doit.wait;
				narrator.Talk (text);
				narrator.wait = wait;
				drawing.Subtitle (caption);
			}

			// setvoice
			if (doit.commandname == "setvoice") {
				if (narrator == null) {
					return; // unknown actor
				}
				string voicetype = getParameter (doit, "voicetype").cval;
				// Unlike character setvoice, no default is applied when speed is not a number.
				float speed = getParameter (doit, "speed").fval;
				float level = getParameter (doit, "adjlevel").fval;
                float lpf = getParameter(doit, "adjlpf").fval;
                narrator.Setvoice(voicetype, speed, level, lpf);
			}
		}

		// camera 
		else if(doit.eventname == "camera") {
			ZCamera camera = null;
			string name = getParameter (doit, "name").cval;
			camera = cameradb.getCameraByName (name);

			// switch camera
			if (doit.commandname == "switch") {
				if (camera == null) {
					return; // unknown camera
				}
				// Switches by the same name that was just looked up and found.
				cameradb.switchCamera (name);
			}

			// position
			if (doit.commandname == "position") {
				if (camera == null) {
					return; // unknown camera
				}
				float x = getParameter (doit, "x").fval;
				float y = getParameter (doit, "y").fval;
				float z = getParameter (doit, "z").fval;
				float rx = getParameter (doit, "rx").fval;
				float ry = getParameter (doit, "ry").fval;
				float rz = getParameter (doit, "rz").fval;
				float vangle = getParameter (doit, "vangle").fval;
				camera.Position (x, y, z, rx, ry, rz, vangle);
			}

			// move
			else if (doit.commandname == "move") {
				if (camera == null) {
					return; // unknown camera
				}
				float x = getParameter (doit, "x").fval;
				float y = getParameter (doit, "y").fval;
				float z = getParameter (doit, "z").fval;
				float rx = getParameter (doit, "rx").fval;
				float ry = getParameter (doit, "ry").fval;
				float rz = getParameter (doit, "rz").fval;
				float vangle = getParameter (doit, "vangle").fval;
				float speed = getParameter (doit, "speed").fval;
				string type = getParameter (doit, "type").cval;
				bool wait = doit.wait;

				// Set before Move is called, and waiting() checks it later in the same sequencer
				// call.
				camera.cammove.move.wait = wait;
				camera.Move (x, y, z, rx, ry, rz, vangle, speed, type);
			}
			
			// autoswitching
			else if (doit.commandname == "autoswitching") {
				// Autoswitching is global and does not check the camera, so it runs even when the
				// named camera is unknown.
				string onoff = getParameter (doit, "switch").cval;
				bool sw = (onoff == "on") ? true : false;
				automation.Autoswitching (sw);
			}

		}

		// drawing
		else if(doit.eventname == "drawing") {
            TDrawing draw;

		    // insert drawing of the base
			if (doit.commandname == "openbase")
			{
				// Position and size are passed on as strings without parsing, so the drawing
				// database decides how they are read.
				string name = getParameter (doit, "name").cval;
				string x = getParameter (doit, "x").cval;
				string y = getParameter (doit, "y").cval;
				string refmode = getParameter (doit, "refmode").cval;
				string height = getParameter (doit, "height").cval;
				string width = getParameter (doit, "width").cval;
				float layer = getParameter (doit, "layer").fval;
				string color = getParameter (doit, "color").cval;
				// layer is read as a number and passed to OpenBase as text via ToString, using the
				// current culture's format; 2.5 becomes "2.5" in a culture that uses a decimal
				// point.
				drawingdb.OpenBase (name, x, y, refmode, height, width, layer.ToString (), color);
			}

			// insert drawing of the text
			if (doit.commandname == "settext")
			{
				string name = getParameter (doit, "name").cval;
				string text = getParameter (doit, "text").cval;
				string parent = getParameter (doit, "parent").cval;
				string x = getParameter (doit, "x").cval;
				string y = getParameter (doit, "y").cval;
				string refmode = getParameter (doit, "refmode").cval;
				string height = getParameter (doit, "height").cval;
				string width = getParameter (doit, "width").cval;
				string align = getParameter (doit, "align").cval;
				string overtext = getParameter (doit, "overtext").cval;
				string language = getParameter (doit, "language").cval;
				string basecolor = getParameter (doit, "basecolor").cval;
                string halftone = getParameter(doit, "halftone").cval;

                drawingdb.SetText (name, text, parent, x, y, refmode, height, width, align, overtext, language, basecolor, halftone);
			}

			// insert drawing of the image
			if (doit.commandname == "setimage")
			{
				string name = getParameter (doit, "name").cval;
				string filename = getParameter (doit, "filename").cval;
				string parent = getParameter (doit, "parent").cval;
				string x = getParameter (doit, "x").cval;
				string y = getParameter (doit, "y").cval;
				string refmode = getParameter (doit, "refmode").cval;
				string height = getParameter (doit, "height").cval;
				string width = getParameter (doit, "width").cval;
				string align = getParameter (doit, "align").cval;
				string aspect = getParameter (doit, "aspect").cval;

				drawingdb.SetImage (name, filename, parent, x, y, refmode, height, width, align, aspect);
			}

			// "display" purpose
			if (doit.commandname == "display")
			{
				string name = getParameter (doit, "name").cval;
				string sw = getParameter (doit, "switch").cval;
				draw = drawingdb.Search(name);
				if (draw != null)
				{
					// The switch value is passed as given; this class does not interpret it.
					draw.Display(sw);
				}
			}

			// "move" purpose
			if (doit.commandname == "move")
			{
				string name = getParameter (doit, "name").cval;
				string x = getParameter (doit, "x").cval;
				string y = getParameter (doit, "y").cval;
				float speed = getParameter (doit, "speed").fval;
				bool wait = doit.wait;
				draw = drawingdb.Search(name);
				// Besides being found, the drawing's Name must equal the requested name before it
				// is moved.
				if (draw != null && draw.Name == name)
				{
					// Move is started with false, and the async flag is then set from the
					// command's wait, so waiting() holds only when wait was requested.
					draw.Move (x, y, speed, false);
					draw.setMoveAsync (wait);
				}
			}
			if (doit.commandname == "wait_move")
			{
				string name = getParameter (doit, "name").cval;
				draw = drawingdb.Search(name);
				if (draw != null)
				{
					// Holds the script until this drawing's current move ends.
					draw.setMoveAsync (true);
				}
			}
			if (doit.commandname == "stop")
			{
				string name = getParameter (doit, "name").cval;
				draw = drawingdb.Search(name);
				// Uses the same name check as move before stopping.
				if (draw != null && draw.Name == name)
				{
					draw.Stop();
				}
			}

			// "fade" purpose
			if (doit.commandname == "fade")
			{
				string name = getParameter (doit, "name").cval;
				string transp = getParameter (doit, "transparent").cval;
				float speed = getParameter (doit, "speed").fval;
				bool wait = doit.wait;
				draw = drawingdb.Search(name);
				if (draw != null)
				{
					// Same pattern as move: the fade starts with false, then the async flag
					// follows the command's wait.
					draw.Fade (transp, speed, false);
					draw.setFadeAsync (wait);
				}
			}
			if (doit.commandname == "wait_fade")
			{
				string name = getParameter (doit, "name").cval;
				draw = drawingdb.Search(name);
				if (draw != null)
				{
					// Holds the script until this drawing's current fade ends.
					draw.setFadeAsync (true);
				}
			}

			// "delete" purpose
			if (doit.commandname == "delete")
			{
				string name = getParameter (doit, "name").cval;
				draw = drawingdb.Search(name);
				if (draw != null)
				{
					// Delete is called only for a name that Search found.
					drawingdb.Delete (name);
				}
			}
		} 

		// sound
		else if(doit.eventname == "sound") {
			ZSound sound = null;
			string name = getParameter (doit, "name").cval;
			// An unknown sound name registers a new sound, with the name passed as both of
			// AddSound's arguments.
			if (name != null) 
			{
				sound = sounddb.GetSoundByName (name);
				if (sound == null) {
					sound = sounddb.AddSound (name, name);
				}
			}

			// play
			if (doit.commandname == "play")
			{
				bool wait = doit.wait;
				// Set before Play, so the wait is in place before waiting() runs later in this
				// frame.
				sound.waitPlay = wait;
				sound.Play ();
			}

			// level
			if (doit.commandname == "level")
			{
				string level = getParameter (doit, "level").cval;
				sound.Level (level);
			}

			// fade
			if (doit.commandname == "fade")
			{
				string level = getParameter (doit, "level").cval;
				float speed = getParameter (doit, "speed").fval;
				bool wait = doit.wait;
				// As with play, the fade wait flag is set before the fade starts.
				sound.waitFade = wait;
				sound.Fade (level, speed);
			}

		} 

		// dirct
		else if(doit.eventname == "direct") {

			// wait
			if (doit.commandname == "wait")
			{
				float time = getParameter (doit, "time").fval;
				// A negative time becomes 1.0, so -3 gives 1.0; zero and positive values pass
				// through unchanged.
				if (time < 0.0f) time = 1.0f;
				direct.Wait (time);
			}

			// reset
			if (doit.commandname == "reset")
			{
				// Full scene reset from inside the script; playback continues with the next line.
				reset ();
			}

		}

	}
}
