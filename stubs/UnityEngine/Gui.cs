// A plain stand-in of the Unity engine (UnityEngine.dll): immediate-mode GUI and input.
// They answer the input that the host queued for the next frame (PlayerLoop.Click, Type, Key, Slider, Mouse).
namespace UnityEngine
{
	public enum EventType
	{
		KeyDown = 4,
		Repaint = 7
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		RightArrow = 275
	}

	public partial class Event
	{
		public EventType type = EventType.Repaint;
		public KeyCode keyCode = KeyCode.None;

		public static Event current { get; internal set; } = new Event();
	}

	public static partial class Input
	{
		internal static string click;
		internal static string typed;
		internal static int sliderIndex;
		internal static float sliderValue;
		internal static int slidersDrawn;
		private static KeyCode key;
		private static float scroll;

		public static Vector3 mousePosition { get; internal set; }

		internal static void Clear()
		{
			click = null;
			typed = null;
			sliderIndex = 0;
			slidersDrawn = 0;
			key = KeyCode.None;
			scroll = 0.0f;
		}

		internal static Event FrameEvent()
		{
			Event e = new Event();
			if (key != KeyCode.None) {
				e.type = EventType.KeyDown;
				e.keyCode = key;
			}
			return e;
		}

		public static bool GetKeyDown(KeyCode k)
		{
			return k != KeyCode.None && k == key;
		}

		public static float GetAxis(string axisName)
		{
			return axisName == "Mouse ScrollWheel" ? scroll : 0.0f;
		}

		internal static void Queue(KeyCode k)
		{
			key = k;
		}

		internal static void Queue(Vector3 mouse, float wheel)
		{
			mousePosition = mouse;
			scroll = wheel;
		}
	}

	public partial class GUIStyle
	{
		public string name = string.Empty;

		public GUIStyle(string styleName)
		{
			name = styleName;
		}
	}

	public static partial class GUI
	{
		/// <summary>
		/// The rect and style are ignored: Unity returns true for a click inside the rect, while
		/// this stub matches the queued click by label.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			return Take(text);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Take(text);
		}

		public static bool Button(Rect position, Texture image)
		{
			return image != null && Take(image.name);
		}

		/// <summary>
		/// Draws nothing in this stub, whereas Unity draws the text in the rect.
		/// </summary>
		public static void Label(Rect position, string text)
		{
		}

		public static string TextField(Rect position, string text)
		{
			if (Input.typed == null) return text;
			string t = Input.typed;
			Input.typed = null;
			return t;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Input.slidersDrawn++;
			if (Input.slidersDrawn != Input.sliderIndex) return value;
			return Mathf.Clamp(Input.sliderValue, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
		}

		// a queued click answers the first button with its label (or its texture's name)
		private static bool Take(string label)
		{
			if (Input.click == null || Input.click != label) return false;
			Input.click = null;
			return true;
		}
	}

	public static partial class PlayerLoop
	{
		// input for the next frame
		public static void Click(string label)
		{
			Input.click = label;
		}

		public static void Type(string text)
		{
			Input.typed = text;
		}

		public static void Key(KeyCode key)
		{
			Input.Queue(key);
		}

		// the n-th slider drawn (from 1) takes the value
		public static void Slider(int n, float value)
		{
			Input.sliderIndex = n;
			Input.sliderValue = value;
		}

		public static void Mouse(Vector3 position, float scroll)
		{
			Input.Queue(position, scroll);
		}
	}
}
