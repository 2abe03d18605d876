/*
 * Builds and drives one scripted screen element made of legacy GUITexture and GUIText objects.
 * Initialize creates the objects, turns the attribute strings in DA into a pixel rectangle through
 * DrawingAccessories, and gives the element a depth based on its parent and earlier siblings.
 * Images load asynchronously, and Update finishes their layout once, after the texture arrives.
 * Move and Fade run as coroutines that step the element, its text, its border objects and its
 * children (looked up by name in drawingdb), while status flags let callers poll for completion. A
 * parent must be initialized before its children, because children read the parent's pixelInset
 * and depth counters.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DrawingHelper;

public class TDrawing : MonoBehaviour {
	public static bool FinishedCapturing = false;
    /// <summary>
    /// Set from outside and never by Initialize; Move, Fade and Display need it to resolve the
    /// names in ChildList into child drawings.
    /// </summary>
    public TDrawingDB drawingdb;

	//Gameobject
	private int ScreenWidth;
	/// <summary>
	/// Filled by Initialize from the active ZCamera, else from the camera under "Acam", else from
	/// Screen when still 0.
	/// </summary>
	private int ScreenHeight;
	/// <summary>
	/// The GUITexture object whose pixelInset is the element's on-screen rectangle; for SETTEXT it
	/// is the text's background.
	/// </summary>
	public GameObject DrawingInstance;
	/// <summary>
	/// Only created for SETTEXT; GetTextWithAttribute and GetOverText hand back the object that is
	/// kept here.
	/// </summary>
	public GameObject DrawingText;

	//ID
	public float LayerID;

	//NameTag
	public string Name;

	/// <summary>
	/// Copied from DA.type in Initialize; it chooses the layout branch, the depth step and which
	/// component Fade changes.
	/// </summary>
	public DRAWING_TYPE Type;

	//ArrayList
	public ArrayList BorderObjects;

	//Switch
	public float LatestChildID = 0;
	/// <summary>
	/// Set when Initialize received a parent.
	/// </summary>
	public bool IsChild = false;
	/// <summary>
	/// Only written through setMoveAsync/setFadeAsync (and cleared by Stop) and read back by the
	/// getters; this class does not act on them.
	/// </summary>
	public bool moveWait = false;
	public bool fadeWait = false;
	/// <summary>
	/// True from Move/Fade until the coroutine finishes, so callers can poll
	/// getStatusMove/getStatusFade.
	/// </summary>
	public bool moveStatus = false;
	public bool fadeStatus = false;
	/// <summary>
	/// TextureIsLoaded is set by LoadTexture_IE; SetTextureAttribute is set by
	/// CalculateTextureAttribute so that layout runs only once.
	/// </summary>
	public bool TextureIsLoaded = false;
	public bool SetTextureAttribute = false;

	//DrawingChild
	public ArrayList ChildList;

	//Check
	public float LatestChildSetTextID = 0;
	/// <summary>
	/// Depth of the last SETIMAGE child placed under an OPENBASE parent; 0 means no such child yet.
	/// </summary>
	public float LatestChildSetImageID = 0;
	/// <summary>
	/// Type of the most recently initialized child; written after the child's depth is chosen, so
	/// it describes the previous sibling when the next child computes its step.
	/// </summary>
	public DRAWING_TYPE LatestChildType;

	/// <summary>
	/// Set by Display; children of an OPENBASE parent copy it into their enabled state when they
	/// are created.
	/// </summary>
	public bool ActiveStatus = false;
	/// <summary>
	/// Copied from DA.refmode; MoveObject reuses it to place the target point.
	/// </summary>
	public string Refmode;
	/// <summary>
	/// Passed by ref to GetTextWithAttribute, which can read and update it.
	/// </summary>
	public string FontSize;

	//Parentobject
	public TDrawing Parent;

	//BaseDrawingAttribute
	public DrawingAttributes DA;

	/// <summary>
	/// Added only for SETIMAGE elements; it stays null otherwise, which GetStatusTexture checks.
	/// </summary>
	private TLoadTextures m_TLoadTexture;
	/// <summary>
	/// The loaded image, which CalculateTextureAttribute hands to GetAspect.
	/// </summary>
	public Texture Texture;

	//DrawingAttribute
	public float Width = 0;
	/// <summary>
	/// Width, Height, X and Y hold the computed pixel rectangle; image children read the parent's
	/// copies in GetImageAlignOnParent.
	/// </summary>
	public float Height = 0;
	public float X = 0;
	public float Y = 0;

	/// <summary>
	/// Placeholder from Resources "Draw/clear", assigned until a real texture replaces it.
	/// </summary>
	private Texture2D BaseTexture;

	/// <summary>
	/// Handle of the running MoveObject, kept so Stop can end it.
	/// </summary>
	private Coroutine moveCoroutine;

	void Start(){
		
	}

	/// <summary>
	/// Polls every frame. Image layout needs the texture's size for GetAspect, so it waits here
	/// until the load finishes and then runs once.
	/// </summary>
	void Update(){
		if (TextureIsLoaded && !SetTextureAttribute){
			CalculateTextureAttribute();
		}
	}

	/// <summary>
	/// Resets the busy flags without stopping any running coroutine.
	/// </summary>
	public void clearStatus(){
		moveStatus = false;
		fadeStatus = false;
	}

	/// <summary>
	/// Must be called once, before any command. It returns this so that the caller can chain or
	/// store the result.
	/// </summary>
	public TDrawing Initialize(DrawingAttributes DA, TDrawing Parent, string layername)
	{
		{
			// Resolution source order: active ZCamera, then a camera under the object named
			// "Acam", then Screen (below).
			ZCamera zcam = ZCameraDB.getActiveCamera();
			if(zcam != null)
			{
				ScreenWidth = zcam.GetComponent<Camera>().pixelWidth;
				ScreenHeight = zcam.GetComponent<Camera>().pixelHeight;
			}
			else
			{
				GameObject camera = GameObject.Find("Acam");
				if(camera != null){
					Camera camobject = camera.GetComponentInChildren<Camera>();
					ScreenWidth = camobject.GetComponent<Camera>().pixelWidth;
					ScreenHeight = camobject.GetComponent<Camera>().pixelHeight;
				}else{
					TError.Log(
						string.Format(
							" Drawing Error : \r\nPlease Set Camera 'Acam'"
						)
					);
				}
			}
		}

		// Covers both a missing camera and a camera reporting 0 pixels.
		if(ScreenWidth == 0){
			ScreenWidth = Screen.width;
		}

		if(ScreenHeight == 0){
			ScreenHeight = Screen.height;
		}
		Name = DA.name;
		Type = DA.type;
		Refmode = DA.refmode;
		ChildList = new ArrayList();

		//Generate object
		DrawingInstance = new GameObject(DA.name);
		// The clear texture keeps the element invisible until a colour or a loaded image is
		// applied.
		DrawingInstance.AddComponent<GUITexture>();
		BaseTexture = (Texture2D)Resources.Load("Draw/clear");
		DrawingInstance.GetComponent<GUITexture>().texture = BaseTexture;

		// Layer is changed only when layername differs from the name of layer 0.
		if(LayerMask.LayerToName(0) != layername){
			int layer = LayerMask.NameToLayer(layername);
			DrawingInstance.layer = layer;
		}

		//Assignment parentobject
		this.Parent = Parent;

		//Assignment DA
		this.DA = DA;

		// With a zero scale, a legacy GUITexture's size comes only from pixelInset, so every
		// rectangle in this class is in absolute screen pixels from the bottom-left corner.
		DrawingInstance.transform.localScale = Vector3.zero;
		// Hidden until Display("on") or an active OPENBASE parent enables it.
		DrawingInstance.GetComponent<GUITexture>().enabled = false;

		//ZObject
		if(Parent != null){
			// Under an OPENBASE parent, text and image children keep separate counters. With
			// parent depth 1, text children get 1.01, 1.04, 1.07 and image children get 1.0001,
			// 1.0002.
			if(Parent.Type == DRAWING_TYPE.OPENBASE){
				if(Type == DRAWING_TYPE.SETTEXT){
					if(Parent.LatestChildSetTextID == 0){
						LayerID = Parent.LayerID + 0.01f;
					}else{
						LayerID = Parent.LatestChildSetTextID + 0.03f;
					}
					Parent.LatestChildSetTextID = LayerID;
				}
				if(Type == DRAWING_TYPE.SETIMAGE){
					if(Parent.LatestChildSetImageID == 0){
						LayerID = Parent.LayerID + 0.0001f;
					}else{
						LayerID = Parent.LatestChildSetImageID + 0.0001f;
					}
					Parent.LatestChildSetImageID = LayerID;
				}
			}
			// Under SETTEXT or SETIMAGE parents, one shared counter is used. The step is 0.03
			// after a text sibling, else 0.01, and the first child gets +0.03, or +0.01 for text
			// under an image. For example, under a SETTEXT parent at 2, an image child gets 2.03,
			// a text after it gets 2.04, and the next child gets 2.07.
			if(Parent.Type == DRAWING_TYPE.SETTEXT){
				if(Type == DRAWING_TYPE.SETTEXT){
					if(Parent.LatestChildID == 0){
						LayerID = Parent.LayerID + 0.03f;
					}else{
						if(Parent.LatestChildType == DRAWING_TYPE.SETTEXT){
							LayerID = Parent.LatestChildID + 0.03f;
						}else{
							LayerID = Parent.LatestChildID + 0.01f;
						}
					}
					Parent.LatestChildID = LayerID;
				}
				if(Type == DRAWING_TYPE.SETIMAGE){
					if(Parent.LatestChildID == 0){
						LayerID = Parent.LayerID + 0.03f;
					}else{
						if(Parent.LatestChildType == DRAWING_TYPE.SETTEXT){
							LayerID = Parent.LatestChildID + 0.03f;
						}else{
							LayerID = Parent.LatestChildID + 0.01f;
						}
					}
					Parent.LatestChildID = LayerID;
				}
			}
			if(Parent.Type == DRAWING_TYPE.SETIMAGE){
				if(Type == DRAWING_TYPE.SETTEXT){
					if(Parent.LatestChildID == 0){
						LayerID = Parent.LayerID + 0.01f;
					}else{
						if(Parent.LatestChildType == DRAWING_TYPE.SETTEXT){
							LayerID = Parent.LatestChildID + 0.03f;
						}else{
							LayerID = Parent.LatestChildID + 0.01f;
						}
					}
					Parent.LatestChildID = LayerID;
				}
				if(Type == DRAWING_TYPE.SETIMAGE){
					if(Parent.LatestChildID == 0){
						LayerID = Parent.LayerID + 0.03f;
					}else{
						if(Parent.LatestChildType == DRAWING_TYPE.SETTEXT){
							LayerID = Parent.LatestChildID + 0.03f;
						}else{
							LayerID = Parent.LatestChildID + 0.01f;
						}
					}
					Parent.LatestChildID = LayerID;
				}
			}

			// Children are recorded by Name only; later commands find them again through
			// drawingdb.Search. Any other parent/child type pair leaves LayerID unchanged.
			IsChild = true;
			Parent.ChildList.Add(Name);
			Parent.LatestChildType = Type;
			// Only OPENBASE parents pass their current visibility to a new child.
			if(Parent.Type == DRAWING_TYPE.OPENBASE){
				DrawingInstance.GetComponent<GUITexture>().enabled = Parent.ActiveStatus;
			}
		}
		else{
			// Root elements take their depth directly from the attributes.
			LayerID = DA.LayerID;
		}

		// The z coordinate carries LayerID, which orders the GUI elements among each other.
		DrawingInstance.transform.position = new Vector3(0, 0, LayerID);

		// OPENBASE: sized and positioned against the screen, then shifted by refmode and tinted
		// with DA.color.
		if(DA.type == DRAWING_TYPE.OPENBASE){
			DrawingAccessories.GetPlaneSize(DA.width, DA.height, ScreenWidth, ScreenHeight, out Width, out Height);
			DrawingAccessories.GetXYPosition(DA.x, DA.y, ScreenWidth, ScreenHeight, out X, out Y);
			DrawingAccessories.GetRefmode(X, Y, Width, Height, DA.refmode, out X, out Y);
			Color color;
			DrawingAccessories.GetColor(DA.color, out color);

			DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(X, Y, Width, Height);
			DrawingInstance.GetComponent<GUITexture>().color = color;
		}
		// SETTEXT: the text lives on its own GUIText object, placed 0.001 above the background's
		// depth.
		if(DA.type == DRAWING_TYPE.SETTEXT){
			DrawingText = new GameObject(DA.name + ":Text");

			DrawingText.AddComponent<GUIText>();

			if(LayerMask.LayerToName(0) != layername){
				int layer = LayerMask.NameToLayer(layername);
				DrawingText.layer = layer;
			}

			DrawingText.GetComponent<GUIText>().alignment = TextAlignment.Center;
			DrawingText.transform.localScale = Vector3.zero;

			DrawingInstance.transform.position = new Vector3(0, 0, LayerID);
			DrawingText.transform.position = new Vector3(0, 0, LayerID + 0.001f);

			// Visible at creation only under an OPENBASE parent that is active; otherwise hidden
			// until Display.
			if(Parent != null && Parent.Type == DRAWING_TYPE.OPENBASE){
				DrawingText.GetComponent<GUIText>().enabled = Parent.ActiveStatus;
			}else{
				DrawingText.GetComponent<GUIText>().enabled = false;
			}

			// With a parent, the size is relative to the parent's current pixelInset, so the
			// parent must already be laid out.
			if(Parent == null){
				DrawingAccessories.GetPlaneSize(DA.width,  DA.height, ScreenWidth, ScreenHeight, out Width, out Height);
			}else{
				DrawingAccessories.GetPlaneSize(DA.width,  DA.height, Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.width, Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.height, out Width, out Height);
			}

			if(Parent == null){
				DrawingAccessories.GetXYPosition(DA.x, DA.y, ScreenWidth, ScreenHeight, out X, out Y);
			}else{
				DrawingAccessories.GetXYPositionOnParent(DA.x, DA.y, Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.x, Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.y, Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.width, Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.height, out X, out Y);
			}

			// The layout, text and colour are applied only when the height is at least 10 px and
			// the width is positive; otherwise the inset and text stay unset.
			if(Height >= 10 && Width > 0){
				DrawingAccessories.GetRefmode(X, Y, Width, Height, DA.refmode, out X, out Y);

				DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(X, Y, Width, Height);
				DrawingText.GetComponent<GUIText>().text = DA.text;

				float XPixelOffset;
				float YPixelOffset;
				TextAnchor anchor;

				// GetAlign returns both the GUIText anchor and a pixel offset that places the text
				// inside the background rectangle.
				DrawingAccessories.GetAlign(DA.align, X, Y, Width, Height, out XPixelOffset, out YPixelOffset, out anchor);
				DrawingText.GetComponent<GUIText>().anchor = anchor;
				DrawingText.GetComponent<GUIText>().pixelOffset = new Vector2(XPixelOffset, YPixelOffset);

				Color color;
				DrawingAccessories.GetColorWithTone(DA.basecolor, DA.halftone, out color);
				DrawingInstance.GetComponent<GUITexture>().color = color;

				// This may replace DrawingText and creates BorderObjects, which Move, Display and
				// EffectToBorderElement later update together with the text.
				DrawingAccessories.GetTextWithAttribute(DA.text, DrawingText, DrawingInstance, ref FontSize, out DrawingText, out BorderObjects);

				DrawingAccessories.GetOverText(DA.overtext, DrawingText, DrawingInstance, out DrawingText);

				DrawingAccessories.EffectToBorderElement(BorderObjects, DrawingText);
			}
		}

		// SETIMAGE: the loader is added to this component's own GameObject and the load starts as
		// a coroutine; layout waits for Update.
		if(DA.type == DRAWING_TYPE.SETIMAGE){
			m_TLoadTexture = this.gameObject.AddComponent<TLoadTextures>();
			LoadTexture(DA.filename, DrawingInstance);
		}

		return this;
	}

	/// <summary>
	/// Order: size, position, aspect correction, refmode shift, then alignment against the screen
	/// or the parent. The last pixelInset assignment is the one that remains.
	/// </summary>
	void CalculateTextureAttribute(){
		if(Parent == null){
			DrawingAccessories.GetPlaneSize(DA.width, DA.height, ScreenWidth, ScreenHeight, out Width, out Height);
		}else{
			DrawingAccessories.GetPlaneSize(DA.width, DA.height, Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.width, Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.height, out Width, out Height);
		}
		if(Parent == null){
			DrawingAccessories.GetXYPosition(DA.x, DA.y, ScreenWidth, ScreenHeight, out X, out Y);
		}else{
			DrawingAccessories.GetXYPositionOnParent(DA.x, DA.y, Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.x, Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.y, Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.width, Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.height, out X, out Y);

		}
		DrawingAccessories.GetAspect(DA.aspect, Width, Height, this.Texture, out Width, out Height);

		DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(X, Y, Width, Height);
		DrawingAccessories.GetRefmode(X, Y, Width, Height, DA.refmode, out X, out Y);

		if(Parent == null){
			DrawingAccessories.GetImageAlign(DA.align, X, Y, Width, Height, ScreenWidth, ScreenHeight, out X, out Y);
		}else{
			// Uses the parent's Width/Height/X/Y fields rather than its GUITexture inset.
			DrawingAccessories.GetImageAlignOnParent(DA.align, X, Y, Width, Height, Parent.Width, Parent.Height, Parent.X, Parent.Y, out X, out Y);
		}

		DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(X, Y, Width, Height);
		// Stops Update from running the layout again.
		SetTextureAttribute = true;
	}

	/// <summary>
	/// Waits for the loader's own coroutine. If it yields no texture, TextureIsLoaded stays false
	/// and the image is never laid out.
	/// </summary>
	IEnumerator LoadTexture_IE(string filename, GameObject ImagePlane){
		this.m_TLoadTexture.SetPath(filename, TFILE_TYPE.ANOTHER);
		yield return StartCoroutine(this.m_TLoadTexture.LoadTexture());

		if(this.m_TLoadTexture.GetTexture() != null){
			var texture = this.m_TLoadTexture.GetTexture();
			ImagePlane.GetComponent<GUITexture>().texture = texture;

			this.Texture = texture;
			TextureIsLoaded = true;
		}
	}

	void LoadTexture(string filename, GameObject ImagePlane){
		StartCoroutine(LoadTexture_IE(filename, ImagePlane));
	}

	/// <summary>
	/// Reports done either on success or when the loader's error check returns 1, so a caller
	/// waiting on a failed load does not wait forever.
	/// </summary>
	public bool GetStatusTexture(){
		bool status = TextureIsLoaded;
		if(this.m_TLoadTexture != null){
			if(this.m_TLoadTexture.CheckTextureloaderror() == 1){
				status = true;
			}
		}
		return status;
	}

	//command:move
	public void Move(string X, string Y, float Speed, bool SkipScript){
        Stop(); // a new move takes the place of the one under way
        this.moveStatus = true;
        // The handle is kept so that a later Move or Stop can end this run.
        this.moveCoroutine = this.StartCoroutine(MoveObject(X, Y, Speed, SkipScript));
	}
    
    /// <summary>
    /// Leaves moveStatus unchanged; Move sets it again right after calling this.
    /// </summary>
    public void Stop(){
        if(this.moveCoroutine != null){
            this.StopCoroutine(this.moveCoroutine);
        }
        setMoveAsync(false);
    }

	public void setMoveAsync(bool wait){
		this.moveWait = wait;
	}
	
	public bool getMoveAsync(){
		return this.moveWait;
	}

	public bool getStatusMove(){
		return this.moveStatus;
	}

	//command:move
	public IEnumerator MoveObject(string X, string Y, float Speed, bool SkipScript){

		// The per-frame step is the rounded distance divided by Speed*60. For a distance of 300
		// px, Speed 1 gives 5 px per frame (about 60 frames), and Speed 2 gives 2.5 px. A Speed of
		// 0 is treated as 1.
		if(Speed == 0){
			Speed = 1;
		}

		Speed = Speed * 60;

		string MemberX = X;
		string MemberY = Y;

		bool Stop = false;
		bool IncreaseXPoint = false;
		bool IncreaseYPoint = false;
		bool WithBorder = (BorderObjects == null) ? false : true;
		bool WithChild = (ChildList == null) ? false : true;
		bool XIsFinished = false;
		bool YIsFinished = false;

		//Calculate coordinate
		float ResultX = 0;
		float ResultY = 0;
		float TargetX = 0;
		float TargetY = 0;
		float MoveXPixel = 0;
		float MoveYPixel = 0;

		// The movement is measured between centres of the rectangle, not corners.
		var XCenter = DrawingInstance.GetComponent<GUITexture>().pixelInset.x + DrawingInstance.GetComponent<GUITexture>().pixelInset.width/2;
		var YCenter = DrawingInstance.GetComponent<GUITexture>().pixelInset.y + DrawingInstance.GetComponent<GUITexture>().pixelInset.height/2;

		// An empty axis is stored as "0%" in DA, but the checks below keep that axis from moving.
		if(string.IsNullOrEmpty(X)){
			MemberX = "0%";
		}

		if(string.IsNullOrEmpty(Y)){
			MemberY = "0%";
		}

		// DA is updated so that the stored position matches the new target.
		DA.x = MemberX;
		DA.y = MemberY;

		//Refmode
		DrawingAccessories.GetXYPosition(MemberX, MemberY, ScreenWidth, ScreenHeight, out ResultX, out ResultY);
		ResultX = ResultX + DrawingInstance.GetComponent<GUITexture>().pixelInset.width/2;
		ResultY = ResultY + DrawingInstance.GetComponent<GUITexture>().pixelInset.height/2;
		DrawingAccessories.GetRefmode(ResultX, ResultY, DrawingInstance.GetComponent<GUITexture>().pixelInset.width, DrawingInstance.GetComponent<GUITexture>().pixelInset.height, Refmode, out ResultX, out ResultY);

		TargetX = ResultX - XCenter;
		TargetY = ResultY - YCenter;

		// An axis is also left alone when its text contains '%' but the part before it is not a
		// number.
		int indexX = string.IsNullOrEmpty(X) ? -1 : X.IndexOf('%');
		int indexY = string.IsNullOrEmpty(Y) ? -1 : Y.IndexOf('%');
		float tempX;
		float tempY;

		//%
		if(string.IsNullOrEmpty(X) || (indexX != -1 && !float.TryParse(X.Substring(0, indexX), out tempX))){
			TargetX = 0;
			XIsFinished = true;
		}

		if(string.IsNullOrEmpty(Y) || (indexY != -1 && !float.TryParse(Y.Substring(0, indexY), out tempY))){
			TargetY = 0;
			YIsFinished = true;
		}

		// Only the distance is kept; the direction comes from IncreaseXPoint/IncreaseYPoint.
		TargetX = Mathf.Abs(TargetX);
		TargetY = Mathf.Abs(TargetY);

		//Calculate Moving time
		if(SkipScript){
			// SkipScript covers the whole distance in a single step.
			MoveXPixel = Mathf.RoundToInt(TargetX);
			MoveYPixel = Mathf.RoundToInt(TargetY);
		}
		else
		{
			MoveXPixel = Mathf.RoundToInt(TargetX)/Speed;
			MoveYPixel = Mathf.RoundToInt(TargetY)/Speed;
		}

		//Under half a pixel to go: there already
		if(MoveXPixel == 0) XIsFinished = true;
		if(MoveYPixel == 0) YIsFinished = true;

		// The direction is fixed once here. Each axis then steps until its centre reaches or
		// passes the target, so it can end past the target by less than one step.
		if(XCenter < ResultX) IncreaseXPoint = true;
		if(YCenter < ResultY) IncreaseYPoint = true;

		// Each pass moves the axes independently and yields one frame. The loop ends when both
		// axes are done or when DrawingInstance has been destroyed.
		while(!Stop && DrawingInstance != null){
			// The centre is re-read each pass from the inset moved in the previous pass.
			XCenter = DrawingInstance.GetComponent<GUITexture>().pixelInset.x + DrawingInstance.GetComponent<GUITexture>().pixelInset.width/2;
			YCenter = DrawingInstance.GetComponent<GUITexture>().pixelInset.y + DrawingInstance.GetComponent<GUITexture>().pixelInset.height/2;

			if(XIsFinished && YIsFinished){
				this.moveStatus = false;
                Stop = true;
				break;
			}

			if(IncreaseXPoint){
				if(XCenter < ResultX && !XIsFinished){
					DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(DrawingInstance.GetComponent<GUITexture>().pixelInset.x + MoveXPixel, DrawingInstance.GetComponent<GUITexture>().pixelInset.y, DrawingInstance.GetComponent<GUITexture>().pixelInset.width, DrawingInstance.GetComponent<GUITexture>().pixelInset.height);

					if(Type == DRAWING_TYPE.SETTEXT){
						DrawingText.GetComponent<GUIText>().pixelOffset = new Vector2(DrawingText.GetComponent<GUIText>().pixelOffset.x + MoveXPixel, DrawingText.GetComponent<GUIText>().pixelOffset.y);
					}

					// Border texts and children are shifted by the same step. Children are
					// resolved by name on every step and only one level down; a child's own
					// children are not moved.
					if(WithBorder) foreach(GameObject BorderObject in BorderObjects){
						BorderObject.GetComponent<GUIText>().pixelOffset = new Vector2(BorderObject.GetComponent<GUIText>().pixelOffset.x + MoveXPixel, BorderObject.GetComponent<GUIText>().pixelOffset.y);
					}

					if(WithChild) foreach(string ChildName in ChildList){
						TDrawing TDrawingChild = this.drawingdb.Search(ChildName);

						TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.x + MoveXPixel, TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.y, TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.width, TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.height);

						if(TDrawingChild.Type == DRAWING_TYPE.SETTEXT){
							TDrawingChild.DrawingText.GetComponent<GUIText>().pixelOffset = new Vector2(TDrawingChild.DrawingText.GetComponent<GUIText>().pixelOffset.x + MoveXPixel, TDrawingChild.DrawingText.GetComponent<GUIText>().pixelOffset.y);

							if(TDrawingChild.BorderObjects != null) foreach(GameObject ChildBorderObject in TDrawingChild.BorderObjects){
								ChildBorderObject.GetComponent<GUIText>().pixelOffset = new Vector2(ChildBorderObject.GetComponent<GUIText>().pixelOffset.x + MoveXPixel, ChildBorderObject.GetComponent<GUIText>().pixelOffset.y);
							}
						}	
					}
				}else{
					XIsFinished = true;
				}
			}else{
				if(XCenter > ResultX && !XIsFinished){
					DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(DrawingInstance.GetComponent<GUITexture>().pixelInset.x - MoveXPixel, DrawingInstance.GetComponent<GUITexture>().pixelInset.y, DrawingInstance.GetComponent<GUITexture>().pixelInset.width, DrawingInstance.GetComponent<GUITexture>().pixelInset.height);

					if(Type == DRAWING_TYPE.SETTEXT){
						DrawingText.GetComponent<GUIText>().pixelOffset = new Vector2(DrawingText.GetComponent<GUIText>().pixelOffset.x - MoveXPixel, DrawingText.GetComponent<GUIText>().pixelOffset.y);
					}

					if(WithBorder) foreach(GameObject BorderObject in BorderObjects){
						BorderObject.GetComponent<GUIText>().pixelOffset = new Vector2(BorderObject.GetComponent<GUIText>().pixelOffset.x - MoveXPixel, BorderObject.GetComponent<GUIText>().pixelOffset.y);
					}

					if(WithChild) foreach(string ChildName in ChildList){
						TDrawing TDrawingChild = this.drawingdb.Search(ChildName);

						TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.x - MoveXPixel, TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.y, TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.width, TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.height);

						if(TDrawingChild.Type == DRAWING_TYPE.SETTEXT){
							TDrawingChild.DrawingText.GetComponent<GUIText>().pixelOffset = new Vector2(TDrawingChild.DrawingText.GetComponent<GUIText>().pixelOffset.x - MoveXPixel, TDrawingChild.DrawingText.GetComponent<GUIText>().pixelOffset.y);

							if(TDrawingChild.BorderObjects != null) foreach(GameObject ChildBorderObject in TDrawingChild.BorderObjects){
								ChildBorderObject.GetComponent<GUIText>().pixelOffset = new Vector2(ChildBorderObject.GetComponent<GUIText>().pixelOffset.x - MoveXPixel, ChildBorderObject.GetComponent<GUIText>().pixelOffset.y);
							}
						}
					}
				}else{
					XIsFinished = true;
				}
			}

			if(IncreaseYPoint){
				if(YCenter < ResultY && !YIsFinished){
					DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(DrawingInstance.GetComponent<GUITexture>().pixelInset.x, DrawingInstance.GetComponent<GUITexture>().pixelInset.y + MoveYPixel, DrawingInstance.GetComponent<GUITexture>().pixelInset.width, DrawingInstance.GetComponent<GUITexture>().pixelInset.height);

					if(Type == DRAWING_TYPE.SETTEXT){
						DrawingText.GetComponent<GUIText>().pixelOffset = new Vector2(DrawingText.GetComponent<GUIText>().pixelOffset.x, DrawingText.GetComponent<GUIText>().pixelOffset.y + MoveYPixel);
					}

					if(WithBorder) foreach(GameObject BorderObject in BorderObjects){
						BorderObject.GetComponent<GUIText>().pixelOffset = new Vector2(BorderObject.GetComponent<GUIText>().pixelOffset.x, BorderObject.GetComponent<GUIText>().pixelOffset.y + MoveYPixel);
					}

					if(WithChild) foreach(string ChildName in ChildList){
						TDrawing TDrawingChild = this.drawingdb.Search(ChildName);

						TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.x, TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.y + MoveYPixel, TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.width, TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.height);

						if(TDrawingChild.Type == DRAWING_TYPE.SETTEXT){
							TDrawingChild.DrawingText.GetComponent<GUIText>().pixelOffset = new Vector2(TDrawingChild.DrawingText.GetComponent<GUIText>().pixelOffset.x, TDrawingChild.DrawingText.GetComponent<GUIText>().pixelOffset.y + MoveYPixel);

							if(TDrawingChild.BorderObjects != null) foreach(GameObject ChildBorderObject in TDrawingChild.BorderObjects){
								ChildBorderObject.GetComponent<GUIText>().pixelOffset = new Vector2(ChildBorderObject.GetComponent<GUIText>().pixelOffset.x, ChildBorderObject.GetComponent<GUIText>().pixelOffset.y + MoveYPixel);
							}
						}	
					}
				}else{
					YIsFinished = true;
				}
			}else{
				if(YCenter > ResultY && !YIsFinished){
					DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(DrawingInstance.GetComponent<GUITexture>().pixelInset.x, DrawingInstance.GetComponent<GUITexture>().pixelInset.y - MoveYPixel, DrawingInstance.GetComponent<GUITexture>().pixelInset.width, DrawingInstance.GetComponent<GUITexture>().pixelInset.height);

					if(Type == DRAWING_TYPE.SETTEXT){
						DrawingText.GetComponent<GUIText>().pixelOffset = new Vector2(DrawingText.GetComponent<GUIText>().pixelOffset.x, DrawingText.GetComponent<GUIText>().pixelOffset.y - MoveYPixel);
					}

					if(WithBorder) foreach(GameObject BorderObject in BorderObjects){
						BorderObject.GetComponent<GUIText>().pixelOffset = new Vector2(BorderObject.GetComponent<GUIText>().pixelOffset.x, BorderObject.GetComponent<GUIText>().pixelOffset.y - MoveYPixel);
					}
                                                      
					if(WithChild) foreach(string ChildName in ChildList){
						TDrawing TDrawingChild = this.drawingdb.Search(ChildName);

						TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.x, TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.y - MoveYPixel, TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.width, TDrawingChild.DrawingInstance.GetComponent<GUITexture>().pixelInset.height);

						if(TDrawingChild.Type == DRAWING_TYPE.SETTEXT){
							TDrawingChild.DrawingText.GetComponent<GUIText>().pixelOffset = new Vector2(TDrawingChild.DrawingText.GetComponent<GUIText>().pixelOffset.x, TDrawingChild.DrawingText.GetComponent<GUIText>().pixelOffset.y - MoveYPixel);

							if(TDrawingChild.BorderObjects != null) foreach(GameObject ChildBorderObject in TDrawingChild.BorderObjects){
								ChildBorderObject.GetComponent<GUIText>().pixelOffset = new Vector2(ChildBorderObject.GetComponent<GUIText>().pixelOffset.x, ChildBorderObject.GetComponent<GUIText>().pixelOffset.y - MoveYPixel);
							}
						}
					}
				}else{
					YIsFinished = true;
				}
			}

			// A zero wait yields about one frame.
			yield return new WaitForSeconds(0);
		}
	}

	//command:fade
	public void Fade(string Transparent, float Speed, bool SkipScript){
        // A previous fade is not stopped, so two fades can change the same alpha at once.
        fadeStatus = true;
        StartCoroutine(FadeObject(Transparent, Speed, SkipScript));
    }

	public void setFadeAsync(bool wait){
		this.fadeWait = wait;
	}
	
	public bool getFadeAsync(){
		return this.fadeWait;
	}

	public bool getStatusFade(){
		return this.fadeStatus;
	}

	//command:fade
	public IEnumerator FadeObject(string Transparent, float Speed, bool SkipScript){
		// The percentage is turned into an alpha from 0 to 1, for example "50%" to 0.5.
		float transparent = ParseFloat(Transparent);
		float speed = Speed;

		transparent = transparent / 100;

		// A root with children starts each child's fade first, so they run alongside this one;
		// children have a parent, so they do not fan out further.
		if(Parent == null && ChildList.Count > 0){
			for(int i = 0; i < ChildList.Count; i++){
				string tmp = (string)ChildList[i];
				TDrawing TDrawingChild = this.drawingdb.Search(tmp);

				TDrawingChild.Fade(Transparent, Speed, SkipScript);
			}
		}

		// With a positive speed, alpha changes by a fixed step every 0.1 s. With speed 0, or a
		// negative speed without SkipScript, the target is set at once. A negative speed with
		// SkipScript changes nothing.
		if(Type == DRAWING_TYPE.SETTEXT){ //GUIText
			// The colour's RGB is captured once, and only alpha changes afterwards.
			Color color = DrawingText.GetComponent<GUIText>().material.color;
			float fluctuate = color.a - transparent;

			//Calculate Fading time
			if(speed > 0){
				// Dividing the alpha difference by speed*10 makes the fade last about speed
				// seconds; alpha 1 to 0.5 at speed 2 gives steps of 0.025, 20 of them. It can end
				// past the target by part of one step.
				float fluctuateValue = fluctuate/speed/10;

				if(fluctuate > 0){
					while(transparent < DrawingText.GetComponent<GUIText>().material.color.a){
						DrawingText.GetComponent<GUIText>().material.color = new Color(
						color.r,
						color.g,
						color.b,
						DrawingText.GetComponent<GUIText>().material.color.a-fluctuateValue
						);

						yield return new WaitForSeconds(0.1f);
					}
				}else{

					fluctuateValue *= -1;

					while(transparent > DrawingText.GetComponent<GUIText>().material.color.a){
						DrawingText.GetComponent<GUIText>().material.color = new Color(
						color.r,
						color.g,
						color.b,
						DrawingText.GetComponent<GUIText>().material.color.a+fluctuateValue
						);

						yield return new WaitForSeconds(0.1f);
					}
				}
			}else if(speed == 0 || SkipScript == false){
				//Apply transparent
				DrawingText.GetComponent<GUIText>().material.color = new Color(
				color.r,
				color.g,
				color.b,
				transparent
				);
			}

		}else if(Type == DRAWING_TYPE.SETIMAGE){ //GUITexture
			// Same scheme as the text branch, applied to the GUITexture tint.
			Color color = DrawingInstance.GetComponent<GUITexture>().color;
			float fluctuate = color.a - transparent;

			//Calculate Fading time
			if(speed > 0){
				float fluctuateValue = fluctuate/speed/10;

				if(fluctuate > 0){
					while(transparent < DrawingInstance.GetComponent<GUITexture>().color.a){
						DrawingInstance.GetComponent<GUITexture>().color = new Color(
						color.r,
						color.g,
						color.b,
						DrawingInstance.GetComponent<GUITexture>().color.a-fluctuateValue
						);

						yield return new WaitForSeconds(0.1f);
					}
				}else{

					fluctuateValue *= -1;

					while(transparent > DrawingInstance.GetComponent<GUITexture>().color.a){
						DrawingInstance.GetComponent<GUITexture>().color = new Color(
						color.r,
						color.g,
						color.b,
						DrawingInstance.GetComponent<GUITexture>().color.a+fluctuateValue
						);

						yield return new WaitForSeconds(0.1f);
					}
				}
			}else if(speed == 0 || SkipScript == false){
				//Apply transparent
				DrawingInstance.GetComponent<GUITexture>().color = new Color(
				color.r,
				color.g,
				color.b,
				transparent
				);
			}

		}

		//Wait for the children's fades
		if(Parent == null){
			// Polls once per frame until every child reports fadeStatus false, so the root stays
			// busy until all children finish.
			for(int i = 0; i < ChildList.Count; i++){
				while(this.drawingdb.Search((string)ChildList[i]).getStatusFade()){
					yield return null;
				}
			}
		}
		// Cleared last so that getStatusFade covers the waiting on children as well.
		fadeStatus = false;
	}

	/// <summary>
	/// Turns full-width digits and '％' into ASCII, keeps the text before the last '%' and parses
	/// it. For example "５０％" gives "50" and 50, and text that will not parse gives 0. Parsing uses
	/// the current culture's number format.
	/// </summary>
	private static float ParseFloat(string value)
	{
		string TmpValue = value;

		if(TmpValue.IndexOf("％") != -1){
			TmpValue = TmpValue.Replace("％","%");
		}

		// Only the text before the last '%' is kept: "50%" gives "50".
		int index = TmpValue.LastIndexOf("%");

		if(index != -1){
			TmpValue = TmpValue.Remove(index);
		}

		string finalValue = string.Empty;

		for(int cnt = 0; cnt < TmpValue.Length; cnt++){
			if(TmpValue[cnt] == '０'){
				finalValue += "0";
			}else if(TmpValue[cnt] == '１'){
				finalValue += "1";
			}else if(TmpValue[cnt] == '２'){
				finalValue += "2";
			}else if(TmpValue[cnt] == '３'){
				finalValue += "3";
			}else if(TmpValue[cnt] == '４'){
				finalValue += "4";
			}else if(TmpValue[cnt] == '５'){
				finalValue += "5";
			}else if(TmpValue[cnt] == '６'){
				finalValue += "6";
			}else if(TmpValue[cnt] == '７'){
				finalValue += "7";
			}else if(TmpValue[cnt] == '８'){
				finalValue += "8";
			}else if(TmpValue[cnt] == '９'){
				finalValue += "9";
			}else{
				finalValue += TmpValue[cnt].ToString();
			}
		}

		TmpValue = finalValue;

		float result = 0;
		if(!float.TryParse(TmpValue, out result))
			result = 0;

		return result;
	}

    //command:display
	public void Display(string Switch){
		// Only the exact string "on" shows the element; any other value hides it.
		bool Result = Switch=="on"? true : false;
		ActiveStatus = Result;
		
		DrawingInstance.GetComponent<GUITexture>().enabled = Result;

		if(Type == DRAWING_TYPE.SETTEXT){
			DrawingText.GetComponent<GUIText>().enabled = Result;
			// Reapplied so that the border texts follow the main text's new state.
			DrawingAccessories.EffectToBorderElement(BorderObjects, DrawingText);
		}

		// Children are shown or hidden one level down, but their ActiveStatus is left as it was.
		if(ChildList != null) foreach(string ChildName in ChildList){
			TDrawing TDrawingChild = this.drawingdb.Search(ChildName);

			TDrawingChild.DrawingInstance.GetComponent<GUITexture>().enabled = Result;

			if(TDrawingChild.Type == DRAWING_TYPE.SETTEXT){
				TDrawingChild.DrawingText.GetComponent<GUIText>().enabled = Result;

				DrawingAccessories.EffectToBorderElement(TDrawingChild.BorderObjects, TDrawingChild.DrawingText);
			}
		}
	}
}
