/*
 * Keeps a registry of OPENBASE, SETIMAGE and SETTEXT drawings in DrawingServer and lays them out
 * with GUITexture and GUIText components, while the DrawingHelper classes only hold the raw
 * values. OpenBase, SetText and SetImage all call CreateNewDrawing. That method has
 * AttributePacker fill the shared DrawingAttribute field, destroys any drawing with the same name,
 * and adds a new TDrawing component to a hidden generator object. Top-level drawings get a layer
 * ID, and LayerArranger moves drawings at or above a clashing ID one step further in z.
 * UpdateServer recomputes rectangles, anchors and colours from the stored attribute strings for
 * the current screen size, and Delete and Reset destroy drawings together with their text and
 * border objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DrawingHelper
{
	/// <summary>
	/// Plain holder for a move: X and Y stay strings like the other layout values, and Speed is
	/// numeric.
	/// </summary>
	public class Move
    {
        public string X;
        public string Y;
        public float Speed;
    }
	/// <summary>
	/// Raw attribute strings of one drawing, filled per type by TDrawingDB.AttributePacker; fields
	/// that a type does not use stay null, and LayerID and type are the only non-string values.
	/// </summary>
	public class DrawingAttributes
	{
        /// <summary>
        /// Parsed from layer when that is a positive integer; otherwise top-level drawings get the
        /// latest layer ID plus one, and child drawings keep 0.
        /// </summary>
        public int LayerID;//レイヤーID
        public string name;//ドローイング名
        public string text;//描画文字列
        public string filename;//ファイルパス
        public string parent;//親オブジェクト名
        public string x;//X座標
        public string y;//Y座標
        public string refmode;//基準
        public string height;//縦幅
        public string width;//横幅
        public string align;//寄せの位置
        public string overtext;//上付き・下付き
        public string language;//欧文タグ
        public string aspect;//寸法固定
        public string layer;//レイヤー番号
        public string color;//色
        public string basecolor;//基本色
        public string halftone;//半透明色
        public string wait;//待ち時間
        public string switch_;//画像切り替え
        public string speed;//速度
        public DRAWING_TYPE type;//ドローイング種別
	}
    /// <summary>
    /// One tag with its name and key and value strings; both lists start empty, so callers can Add
    /// to them without a null check.
    /// </summary>
    public class Tag
    {
        public string TagName;
        public List<string> Key = new List<string>();
        public List<string> Value = new List<string>();
    }
    public class TextAndAttribute
    {
        public string Text;
        public List<Tag> Tags = new List<Tag>();
    }
}

/// <summary>
/// Bundles, as strings, the same values that TDrawingDB.SetText takes as separate parameters.
/// </summary>
public class SetTextAttribute
{
    public string Name;
    public string Text;
    public string Parent;
    public string X;
    public string Y;
    public string Refmode;
    public string Width;//Width
    public string Height;//Height
    public string Align;//Align
    public string OverText;
    public string Language;
    public string BaseColor;
    public string HalfTone;
}

/// <summary>
/// Owns every drawing it creates; DrawingServer is only built in Awake, so create, search and
/// update calls must come after Awake.
/// </summary>
public class TDrawingDB : MonoBehaviour
{
    /// <summary>
    /// Hidden GameObject that hosts all TDrawing components; HideInHierarchy keeps it out of the
    /// editor hierarchy.
    /// </summary>
    private GameObject TDrawingGenerator;
    /// <summary>
    /// Scratch attributes written by AttributePacker and read right after by CreateNewDrawing, so
    /// those two calls must stay in that order.
    /// </summary>
    private DrawingHelper.DrawingAttributes DrawingAttribute;
    /// <summary>
    /// Passed to every new TDrawing; SetLayerName must be called before a drawing is created for
    /// that drawing to get the new value.
    /// </summary>
    private string _layername = "Default";
    /// <summary>
    /// Highest layer ID given out or reached by shifting; a new top-level drawing without a layer
    /// gets this plus one.
    /// </summary>
    private float LatestLayerID;
    /// <summary>
    /// Live drawings in the order they were added; names stay unique because CreateNewDrawing
    /// removes any older drawing of the same name first.
    /// </summary>
    public List<TDrawing> DrawingServer;
    // Use this for initialization
    private void Awake()
    {
        initialize();
    }
    /// <summary>
    /// Recomputes the layout of each drawing in list order. Width and Height are fractions of the
    /// screen: with Screen.width at 1920 and Width at 0.5, _width is 960. Children size and place
    /// themselves against their parent's current pixelInset, so a parent that comes later in the
    /// list is read with its rectangle from before this pass.
    /// </summary>
    public void UpdateServer(float Width, float Height)
    {
        float _x, _y, _drawingwidth, _drawingheight;
        float _width = Screen.width * Width;
        float _height = Screen.height * Height;
        foreach (TDrawing DrawingInfo in DrawingServer)
        {
            // OPENBASE drawings only get a size, a position and the refmode shift, always measured
            // against the screen area.
            if (DrawingInfo.Type == DRAWING_TYPE.OPENBASE)
            {
				DrawingHelper.DrawingAccessories.GetPlaneSize(DrawingInfo.DA.width, DrawingInfo.DA.height, _width, _height, out _drawingwidth, out _drawingheight);
				DrawingHelper.DrawingAccessories.GetXYPosition(DrawingInfo.DA.x, DrawingInfo.DA.y, _width, _height, out _x, out _y);
				DrawingHelper.DrawingAccessories.GetRefmode(_x, _y, _drawingwidth, _drawingheight, DrawingInfo.DA.refmode, out _x, out _y);
				DrawingInfo.DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(_x, _y, _drawingwidth, _drawingheight); 
            }
			if (DrawingInfo.Type == DRAWING_TYPE.SETIMAGE)
			{
                // Size and position are measured against the parent's GUITexture rectangle when
                // there is a parent, and against the screen area otherwise.
                if (DrawingInfo.Parent == null)
                {
                    DrawingHelper.DrawingAccessories.GetPlaneSize(DrawingInfo.DA.width, DrawingInfo.DA.height, _width, _height, out _drawingwidth, out _drawingheight);
                }
                else
                {
                    DrawingHelper.DrawingAccessories.GetPlaneSize(DrawingInfo.DA.width, DrawingInfo.DA.height, DrawingInfo.Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.width, DrawingInfo.Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.height, out _drawingwidth, out _drawingheight);
                }
                //parentがない時とあるときで処理を変える
                if (DrawingInfo.Parent == null)
                {
                    DrawingHelper.DrawingAccessories.GetXYPosition(DrawingInfo.DA.x, DrawingInfo.DA.y, _width, _height, out _x, out _y);
                }
                else
                {
                    DrawingHelper.DrawingAccessories.GetXYPositionOnParent(DrawingInfo.DA.x, DrawingInfo.DA.y, DrawingInfo.Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.x, DrawingInfo.Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.y, DrawingInfo.Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.width, DrawingInfo.Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.height, out _x, out _y);
                }
				// The size also passes through GetAspect together with the texture, so the final
				// width and height depend on the aspect value.
				DrawingHelper.DrawingAccessories.GetAspect(DrawingInfo.DA.aspect, _drawingwidth, _drawingheight, DrawingInfo.Texture, out _drawingwidth, out _drawingheight);
				// The rectangle is written here before the refmode and align shifts, and written
				// again below with the shifted position.
				DrawingInfo.DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(_x,_y,_drawingwidth,_drawingheight);
				DrawingHelper.DrawingAccessories.GetRefmode(_x, _y, _drawingwidth, _drawingheight, DrawingInfo.DA.refmode, out _x, out _y);
				//align
                if (DrawingInfo.Parent == null)
                {
                    DrawingHelper.DrawingAccessories.GetImageAlign(DrawingInfo.DA.align, _x, _y, _drawingwidth, _drawingheight, _width, _height, out _x, out _y);
                }
                else
                {
                    // Alignment on a parent uses the parent's Width, Height, X and Y fields rather
                    // than its GUITexture rectangle.
                    DrawingHelper.DrawingAccessories.GetImageAlignOnParent(DrawingInfo.DA.align, _x, _y, _drawingwidth, _drawingheight, DrawingInfo.Parent.Width, DrawingInfo.Parent.Height, DrawingInfo.Parent.X, DrawingInfo.Parent.Y, out _x, out _y);
                }
				DrawingInfo.DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(_x,_y,_drawingwidth,_drawingheight);
			}
			if (DrawingInfo.Type == DRAWING_TYPE.SETTEXT)
			{
				// calc by parent
				float AlignX = 0;
				float AlignY = 0;
				// Filled through ref by GetTextWithAttribute; it starts empty for each text
				// drawing.
				string _FontSize = string.Empty;
                if (DrawingInfo.Parent == null)
                {
                    DrawingHelper.DrawingAccessories.GetPlaneSize(DrawingInfo.DA.width, DrawingInfo.DA.height, _width, _height, out _drawingwidth, out _drawingheight);
                }
                else
                {
                    DrawingHelper.DrawingAccessories.GetPlaneSize(DrawingInfo.DA.width, DrawingInfo.DA.height, DrawingInfo.Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.width, DrawingInfo.Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.height, out _drawingwidth, out _drawingheight);
                }
                if (DrawingInfo.Parent == null)
                {
                    DrawingHelper.DrawingAccessories.GetXYPosition(DrawingInfo.DA.x, DrawingInfo.DA.y, _width, _height, out _x, out _y);
                }
                else
                {
                    DrawingHelper.DrawingAccessories.GetXYPositionOnParent(DrawingInfo.DA.x, DrawingInfo.DA.y, DrawingInfo.Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.x, DrawingInfo.Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.y, DrawingInfo.Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.width, DrawingInfo.Parent.DrawingInstance.GetComponent<GUITexture>().pixelInset.height, out _x, out _y);
                }

                // Text is laid out only when the height is at least 10 and the width is positive;
                // otherwise the GUIText, the colour and the border objects keep what the last pass
                // gave them.
                if (_drawingheight >= 10 && _drawingwidth > 0)
                {
					DrawingHelper.DrawingAccessories.GetRefmode(_x, _y, _drawingwidth, _drawingheight, DrawingInfo.DA.refmode, out _x, out _y);
					DrawingInfo.DrawingInstance.GetComponent<GUITexture>().pixelInset = new Rect(_x, _y, _drawingwidth, _drawingheight);
					DrawingInfo.DrawingText.GetComponent<GUIText>().text = DrawingInfo.DA.text;
				
					TextAnchor anchor;
					// GetAlign derives both the anchor and a pixel offset from the drawing
					// rectangle, and both are set on the GUIText.
					DrawingHelper.DrawingAccessories.GetAlign(DrawingInfo.DA.align, _x, _y, _drawingwidth, _drawingheight, out AlignX, out AlignY, out anchor);
					DrawingInfo.DrawingText.GetComponent<GUIText>().anchor = anchor;
					DrawingInfo.DrawingText.GetComponent<GUIText>().pixelOffset = new Vector2(AlignX, AlignY);
				
					Color c;
					// The text plane's colour comes from basecolor combined with halftone.
					DrawingHelper.DrawingAccessories.GetColorWithTone(DrawingInfo.DA.basecolor, DrawingInfo.DA.halftone, out c);
					DrawingInfo.DrawingInstance.GetComponent<GUITexture>().color = c;
                    ArrayList border_elements;
                    // This call can put a different GUIText object into DrawingInfo.DrawingText
                    // and returns a fresh list of border elements, which is why the old border
                    // objects are destroyed below and replaced by this list.
                    DrawingHelper.DrawingAccessories.GetTextWithAttribute(DrawingInfo.DA.text, DrawingInfo.DrawingText, DrawingInfo.DrawingInstance, ref _FontSize, out DrawingInfo.DrawingText, out border_elements);
					// Overtext is applied to the text object that the previous call handed back.
					DrawingHelper.DrawingAccessories.GetOverText(DrawingInfo.DA.overtext, DrawingInfo.DrawingText, DrawingInfo.DrawingInstance, out DrawingInfo.DrawingText);
					foreach(GameObject obj in DrawingInfo.BorderObjects)
					{
						DestroyImmediate(obj);
					}
                    DrawingInfo.BorderObjects.Clear();
					DrawingHelper.DrawingAccessories.EffectToBorderElement(border_elements, DrawingInfo.DrawingText);
					// The new list becomes BorderObjects, so the next pass, a delete or a reset
					// destroys these objects.
					DrawingInfo.BorderObjects = border_elements;
				}
            }
        }
    }

    //************************FUNCTION***********************************
    private void initialize()
    {
        // Runs from Awake, creating the list and the hidden generator that every later call relies
        // on.
        DrawingServer = new List<TDrawing>();
        TDrawingGenerator = new GameObject("TDrawingGenerator");
        TDrawingGenerator.hideFlags = HideFlags.HideInHierarchy;
    }
    /// <summary>
    /// Linear scan that returns the first drawing whose Name matches exactly, or null when none
    /// does.
    /// </summary>
    public TDrawing Search(string Name)
    {
        for (int i = 0; i < DrawingServer.Count; i++)
        {
            if (DrawingServer[i].Name == Name)
            {
                return DrawingServer[i];
            }
        }
        return null;
    }
    //******************SetAttributes************************************
    private void CheckDuplicatedName(string DrawingName)
    {
        // Removes each drawing named DrawingName together with its text and border objects, and
        // unlinks it from its parent's ChildList.
        if (DrawingServer == null)
        {
            return;
        }
        // Walks backwards so that RemoveAt does not shift items that still have to be checked.
        for (int index = DrawingServer.Count - 1; index >= 0; index--)
        {
            TDrawing item = DrawingServer[index];
            if (item.Name == DrawingName)
            {
                DestroyImmediate(item.DrawingInstance);
                if (item.Type == DRAWING_TYPE.SETTEXT)
                {
                    DestroyImmediate(item.DrawingText);
                    if (item.BorderObjects != null && item.BorderObjects.Count > 0)
                    {
                        foreach (GameObject obj in item.BorderObjects)
                        {
                            DestroyImmediate(obj);
                        }
                        item.BorderObjects.Clear();
                    }
                }
                if (item.Parent != null)
                {
                    item.Parent.ChildList.Remove(DrawingName);
                }
                // The TDrawing component itself is destroyed last, after the objects it refers to.
                DestroyImmediate(item);
                DrawingServer.RemoveAt(index);
            }
        }
    }
    private bool CheckDuplicatedID(float CurrentLayerID)
    {
        // True when any stored drawing, child or not, already has this layer ID; the new drawing
        // is not in the list yet, so it never matches itself.
        foreach (TDrawing item in DrawingServer)
        {
            if (item.LayerID == CurrentLayerID)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// OPENBASE takes no parent and is the only entry point that passes Layer; SetText and SetImage
    /// pass null and so get an automatic layer ID when they are top-level.
    /// </summary>
    public void OpenBase(string Name, string X, string Y, string Refmode, string Height, string Width, string Layer, string Color)
    {
        CreateNewDrawing(Name, null, null, null, X, Y, Refmode, Height, Width, Layer, null, null, null, null, Color, null, null, DRAWING_TYPE.OPENBASE);
    }
    public void SetText(string Name,string Text,string Parent,string X, string Y,string Refmode,string Height,string Width,string Align,string Overtext,string Language,string Basecolor,string Halftone)
    {
        CreateNewDrawing(Name, null, Text, Parent, X, Y, Refmode, Height, Width, null, Align, null, Overtext, Language, null, Basecolor, Halftone, DRAWING_TYPE.SETTEXT);
    }
    public void SetImage(string Name, string FileName, string Parent, string X, string Y, string Refmode, string Height, string Width, string Align, string Aspect)
    {
        CreateNewDrawing(Name, FileName, null, Parent, X, Y, Refmode, Height, Width, null, Align, Aspect, null, null, null, null, null, DRAWING_TYPE.SETIMAGE);
    }
    /// <summary>
    /// Steps run in this order: pack the attributes (which reads LatestLayerID), destroy any older
    /// drawing of the same name, build the TDrawing from the packed attributes, relink children,
    /// arrange layers, and append. For example, recreating base A while image B has parent A
    /// destroys the old A, and then B's Parent and the new A's ChildList point at each other.
    /// </summary>
    public void CreateNewDrawing(string Name,
                                 string Filename,
                                 string Text,
                                 string Parent,
                                 string X,
                                 string Y,
                                 string Refmode,
                                 string Height,
                                 string Width,
                                 string Layer,
                                 string Align,
                                 string Aspect,
                                 string OverText,
                                 string Language,
                                 string Color,
                                 string BaseColor,
                                 string Halftone,
                                 DRAWING_TYPE Type)
    {
        TDrawing NewDrawingByTVML;
        TDrawing _Parent;
        _Parent = null;//初期化
		if (!string.IsNullOrEmpty(Parent)) {
			_Parent = Search(Parent);
		}
        if (_Parent == null)
        {
            // An empty or unknown parent name is cleared as well, so DA.parent stays null and
            // AttributePacker treats the drawing as top-level.
            Parent = null;
        }
        AttributePacker(Name, Filename, Text, Parent, X, Y, Refmode, Height, Width, Layer, Align, Aspect, OverText, Language, Color, BaseColor, Halftone, Type);
        CheckDuplicatedName(Name);
        // Initialize reads the DrawingAttribute field that AttributePacker filled above.
        NewDrawingByTVML = TDrawingGenerator.AddComponent<TDrawing>().Initialize(DrawingAttribute, _Parent,_layername);
        NewDrawingByTVML.drawingdb = this;
        // the children of a drawing made again go on with the new one
        foreach (TDrawing item in DrawingServer)
        {
            // DA.parent keeps the parent's name, so matching still works after the old parent
            // component has been destroyed.
            if (item.DA.parent == Name)
            {
                item.Parent = NewDrawingByTVML;
                NewDrawingByTVML.ChildList.Add(item.Name);
            }
        }
		
		// Only top-level drawings take part in layer arranging and in raising LatestLayerID.
		if (!NewDrawingByTVML.IsChild) {
			LayerArranger(NewDrawingByTVML.Name, NewDrawingByTVML.LayerID);
			//Update Latest Layer ID
			if (NewDrawingByTVML.LayerID > LatestLayerID)
			{
				LatestLayerID = NewDrawingByTVML.LayerID;
			}
		}
        // Added last, so the loops above never see the new drawing.
        DrawingServer.Add(NewDrawingByTVML);
    }
    public void SetLayerName(string layername)
    {
        _layername = layername;
    }
    /// <summary>
    /// Works only when an existing drawing already uses CurrentLayerID. Each top-level drawing with
    /// a LayerID at or above it moves one unit further in z, together with its text, border objects
    /// and listed children; LayerID itself is left unchanged. For example, with top-level IDs 1, 2
    /// and 3 and a new drawing at 2, the drawings at 2 and 3 move back by one and the one at 1
    /// stays.
    /// </summary>
    public void LayerArranger(string CurrentDrawingName,float CurrentLayerID)
    {
        if (CheckDuplicatedID(CurrentLayerID))
        {
            TDrawing CurrentDrawing;
            float CurrentDrawingNewLayerID;
            foreach (TDrawing info in DrawingServer)
            {
                if (!info.IsChild)
                {
                    CurrentDrawing = info;
                    if (CurrentDrawing.LayerID >= CurrentLayerID)
                    {
                        CurrentDrawingNewLayerID = CurrentDrawing.DrawingInstance.transform.position.z + 1;
                        // The position is rebuilt with x and y set to 0, keeping only the shifted
                        // z.
                        CurrentDrawing.DrawingInstance.transform.position = new Vector3(0, 0, CurrentDrawingNewLayerID);
                        if (CurrentDrawing.Type == DRAWING_TYPE.SETTEXT)
                        {
                            CurrentDrawing.DrawingText.transform.position = new Vector3(0, 0, CurrentDrawing.DrawingText.transform.position.z + 1);
                            if (CurrentDrawing.BorderObjects != null && CurrentDrawing.BorderObjects.Count > 0)
                            {
                                foreach (GameObject item in CurrentDrawing.BorderObjects)
                                {
                                    item.transform.position = new Vector3(0, 0, item.transform.position.z + 1);
                                }
                            }
                        }
                        
                        if (CurrentDrawing.ChildList.Count > 0)
                        {
                            foreach (string ChildDrawingName in CurrentDrawing.ChildList)
                            {
                                // CurrentDrawing is reused for each child, while
                                // CurrentDrawingNewLayerID still holds the parent's shifted z.
                                CurrentDrawing = Search(ChildDrawingName);
                                CurrentDrawing.DrawingInstance.transform.position = new Vector3(0, 0, CurrentDrawing.DrawingInstance.transform.position.z + 1);
                                if (CurrentDrawing.Type == DRAWING_TYPE.SETTEXT)
                                {
                                    CurrentDrawing.DrawingText.transform.position = new Vector3(0, 0, CurrentDrawing.DrawingText.transform.position.z + 1);
                                    if (CurrentDrawing.BorderObjects != null && CurrentDrawing.BorderObjects.Count > 0)
                                    {
                                        foreach (GameObject item in CurrentDrawing.BorderObjects)
                                        {
                                            item.transform.position = new Vector3(0, 0, item.transform.position.z + 1);
                                        }
                                    }
                                }
                            }
                        }
                        // Here LatestLayerID can rise to a z value, not only to a layer ID.
                        if (CurrentDrawingNewLayerID > LatestLayerID)
                        {
                            LatestLayerID = CurrentDrawingNewLayerID;
                        }
                    }
                }
            }
        }
    }
    private void AttributePacker(string Name,
                                                    string Filename,
                                                        string Text,
                                                        string Parent,
                                                        string X,
                                                        string Y,
                                                        string Refmode,
                                                        string Height,
                                                        string Width,
                                                        string Layer,
                                                        string Align,
                                                        string Aspect,
                                                        string OverText,
                                                        string Language,
                                                        string Color,
                                                        string BaseColor,
                                                        string Halftone,
                                                        DRAWING_TYPE Type)
    {
        // A fresh object on each call, so fields not set for this Type stay null.
        DrawingAttribute = new DrawingHelper.DrawingAttributes();
        if (Type == DRAWING_TYPE.OPENBASE)
        {
            DrawingAttribute.name = Name;
            DrawingAttribute.x = X;
            DrawingAttribute.y = Y;
            DrawingAttribute.refmode = Refmode;
            DrawingAttribute.height = Height;
            DrawingAttribute.width = Width;
            DrawingAttribute.layer = Layer;
            DrawingAttribute.color = Color;
            DrawingAttribute.type = Type;
        }
        if (Type == DRAWING_TYPE.SETTEXT)
        {
            DrawingAttribute.name = Name;
            DrawingAttribute.text = Text;
            DrawingAttribute.parent = Parent;
            DrawingAttribute.x = X;
            DrawingAttribute.y = Y;
            DrawingAttribute.refmode = Refmode;
            DrawingAttribute.height = Height;
            DrawingAttribute.width = Width;
            DrawingAttribute.align = Align;
            DrawingAttribute.overtext = OverText;
            DrawingAttribute.language = Language;
            DrawingAttribute.basecolor = BaseColor;
            DrawingAttribute.halftone = Halftone;
            DrawingAttribute.type = Type;
        }
        if (Type == DRAWING_TYPE.SETIMAGE)
        {
            DrawingAttribute.name = Name;
            DrawingAttribute.filename = Filename;
            DrawingAttribute.parent = Parent;
            DrawingAttribute.x = X;
            DrawingAttribute.y = Y;
            DrawingAttribute.refmode = Refmode;
            DrawingAttribute.height = Height;
            DrawingAttribute.width = Width;
            DrawingAttribute.align = Align;
            DrawingAttribute.aspect = Aspect;
            DrawingAttribute.type = Type;
        }

        //LayerID
        int layerid = 0;//レイヤーID
        // A Layer that is null, not an integer, or not above zero counts as unset. An unset
        // top-level drawing gets LatestLayerID truncated plus one, for example 4 when
        // LatestLayerID is 3; an unset child keeps 0. A Layer of "5" gives LayerID 5.
        int.TryParse(Layer, out layerid);
        if (layerid <= 0 || Layer == null)
        {
            if (string.IsNullOrEmpty(Parent))
            {
                    DrawingAttribute.LayerID = (int)LatestLayerID + 1;
            }
        }
        else
        {
            int.TryParse(Layer, out DrawingAttribute.LayerID);
        }
    }
//************************************************************************
    public void Reset()
    {
        // Destroys every drawing's objects and components and empties the list; LatestLayerID is
        // kept, so drawings created afterwards continue numbering above it.
        if (DrawingServer.Count <= 0)
        {
            return;
        }
        foreach (TDrawing item in DrawingServer)
        {
            DestroyImmediate(item.DrawingInstance);
            if (item.Type == DRAWING_TYPE.SETTEXT)
            {
                DestroyImmediate(item.DrawingText);
                if (item.BorderObjects != null)
                {
                    foreach (GameObject f in item.BorderObjects)
                    {
                        DestroyImmediate(f);
                    }
                }
            }
            DestroyImmediate(item);
        }
        DrawingServer.Clear();
    }
    public void Delete(string name)
    {
        // Deletes the named drawing and its direct children; grandchildren stay in the list. If no
        // drawing has that name, nothing is deleted, not even drawings whose parent has that name.
        if (DrawingServer.Count == 0)
        {
            return;
        }
        // One pass records the index of the named drawing and the indexes of the drawings whose
        // parent has that name.
        int DrawingName_Index = -1;
        ArrayList ChildName_ListIndex = new ArrayList();
        for (int i = 0; i < DrawingServer.Count; i++)
        {
            if (DrawingServer[i].Name == name)
            {
                DrawingName_Index = i;
            }
            else if (DrawingServer[i].Parent != null)
            {
                if (DrawingServer[i].Parent.Name == name)
                {
                    ChildName_ListIndex.Add(i);
                }
            }
        }

        if (DrawingName_Index != -1)
        {
            for (int i = 0; i < ChildName_ListIndex.Count; i++)
            {
                DestroyImmediate(DrawingServer[(int)ChildName_ListIndex[i]].DrawingInstance);
                if (DrawingServer[(int)ChildName_ListIndex[i]].Type == DRAWING_TYPE.SETTEXT)
                {
                    DestroyImmediate(DrawingServer[(int)ChildName_ListIndex[i]].DrawingText);
                    if (DrawingServer[(int)ChildName_ListIndex[i]].BorderObjects != null)
                    {
                        foreach (GameObject f in DrawingServer[(int)ChildName_ListIndex[i]].BorderObjects)
                        {
                            DestroyImmediate(f);
                        }
                    }
                }
                DestroyImmediate(DrawingServer[(int)ChildName_ListIndex[i]]);
                // Slots are set to null instead of removed, so the stored indexes stay valid until
                // the clean-up at the end.
                DrawingServer[(int)ChildName_ListIndex[i]] = null;
            }
            DestroyImmediate(DrawingServer[DrawingName_Index].DrawingInstance);
            if (DrawingServer[DrawingName_Index].Type == DRAWING_TYPE.SETTEXT)
            {
                DestroyImmediate(DrawingServer[DrawingName_Index].DrawingText);
                if (DrawingServer[DrawingName_Index].BorderObjects != null)
                {
                    foreach (GameObject f in DrawingServer[DrawingName_Index].BorderObjects)
                    {
                        DestroyImmediate(f);
                    }
                }
            }
            if (DrawingServer[DrawingName_Index].Parent != null)
            {
                // Only the deleted drawing is unlinked from its own parent; its children go with
                // it.
                DrawingServer[DrawingName_Index].Parent.ChildList.Remove(name);
            }
            DestroyImmediate(DrawingServer[DrawingName_Index]);
            DrawingServer[DrawingName_Index] = null;

            ArrayList RemoveList = new ArrayList();
            for (int i = 0; i < DrawingServer.Count; i++)
            {
                if (DrawingServer[i] == null)
                {
                    RemoveList.Add(i);
                }
            }
            // Removing from the highest index down keeps the lower indexes in RemoveList pointing
            // at the right slots.
            for (int i = RemoveList.Count - 1; i >= 0; i--)
            {
                DrawingServer.RemoveAt(((int)RemoveList[i]));
                
            }
        }
    }
}
