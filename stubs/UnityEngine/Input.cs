// Engine stand-in: input as the host sets it, the screen, the orthographic camera and the on-screen keyboard.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static bool wasHeld;

		public static bool GetKeyDown (KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton (int button) { return button == 0 && Host.mouseButton; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && wasHeld && !Host.mouseButton; }
		public static Vector3 mousePosition { get { return Host.mousePosition; } }
		public static int touchCount { get { return Host.touches.Count; } }
		public static Touch GetTouch (int index) { return Host.touches[index]; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 480;
		public static int height { get; set; } = 800;
		public static float dpi { get; set; } = 240;
	}

	public class Camera : Behaviour
	{
		[field: SerializeField] public bool orthographic { get; set; } = true;
		[field: SerializeField] public float orthographicSize { get; set; } = 5;

		float unit { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
		}
	}

	public enum TouchScreenKeyboardType { Default }

	// The host types into text and sets done.
	public class TouchScreenKeyboard
	{
		public string text { get; set; }
		public bool done { get; set; }

		public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false)
		{
			return Host.keyboard = new TouchScreenKeyboard { text = text };
		}
	}
}
