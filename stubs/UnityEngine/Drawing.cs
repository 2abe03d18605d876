// A plain stand-in of the Unity engine (UnityEngine.dll): the legacy GUI layer's GUITexture and
// GUIText (text measured in character cells of fontSize pixels), Font, Material, MovieTexture.
using System;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight,
		MiddleLeft, MiddleCenter, MiddleRight,
		LowerLeft, LowerCenter, LowerRight
	}

	public enum TextAlignment
	{
		Left, Center, Right
	}

	public partial class Font : Object
	{
	}

	public partial class Material : Object
	{
		public Color color = Color.white;

		internal Material()
		{
		}
	}

	// an image drawn on the screen at transform.position (viewport) plus pixelInset
	public sealed partial class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	// a text drawn on the screen at transform.position (viewport) plus pixelOffset
	public sealed partial class GUIText : Behaviour
	{
		public string text;
		public int fontSize;
		public Font font;
		public Color color = Color.white;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
		public Vector2 pixelOffset;
		private Material mat;

		// null gives the font's own material back
		public Material material
		{
			get { return mat ?? (mat = new Material()); }
			set { mat = value; }
		}

		// each character one cell of fontSize x fontSize pixels, each line one cell high
		public Rect GetScreenRect(Camera camera = null)
		{
			string[] lines = (text ?? string.Empty).Split('\n');
			int cells = 0;
			foreach (string line in lines) cells = Math.Max(cells, line.Length);
			int size = Math.Max(fontSize, 0);
			float w = cells * size, h = string.IsNullOrEmpty(text) ? 0 : lines.Length * size;
			Rect view = camera != null ? camera.pixelRect : new Rect(0, 0, Screen.width, Screen.height);
			float x = view.x + transform.position.x * view.width + pixelOffset.x;
			float y = view.y + transform.position.y * view.height + pixelOffset.y;
			return new Rect(x - w * ((int)anchor % 3) / 2, y - h * (2 - (int)anchor / 3) / 2, w, h);
		}
	}

	// a movie: the stand-in keeps the file's bytes and plays nothing
	public sealed partial class MovieTexture : Texture
	{
		internal byte[] data;
	}

	public partial class WWW
	{
		public MovieTexture movie
		{
			get { return error == null && bytes != null ? new MovieTexture { data = bytes } : null; }
		}
	}
}
