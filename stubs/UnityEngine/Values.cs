// Stand-in for the Unity engine (see Object.cs): values, time, input and the screen, as the host sets them.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Mimics Unity's vectors, color, math, random, logging, time, input and screen; time, input
	/// and screen are static values that nothing here advances.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b) : this (r, g, b, 1f)
		{
		}

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color Lerp (Color from, Color to, float t)
		{
			t = Mathf.Clamp (t, 0f, 1f);
			return new Color (from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public struct Bounds
	{
		public Vector3 size { get; set; }
	}

	public static class Mathf
	{
		public static float Clamp (float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static float Max (float a, float b)
		{
			return a > b ? a : b;
		}

		public static int Max (int a, int b)
		{
			return a > b ? a : b;
		}

		public static int RoundToInt (float f)
		{
			return (int)System.Math.Round (f);
		}

		public static float MoveTowards (float current, float target, float maxDelta)
		{
			return System.Math.Abs (target - current) <= maxDelta ? target : current + System.Math.Sign (target - current) * maxDelta;
		}
	}

	public static class Random
	{
		private static System.Random random = new System.Random ();

		// From min up to, not including, max; min when the range is empty.
		public static int Range (int min, int max)
		{
			return max > min ? random.Next (min, max) : min;
		}
	}

	// The log goes to the standard error, apart from what the host prints.
	public static class Debug
	{
		public static void Log (object message)
		{
			System.Console.Error.WriteLine (message);
		}

		public static void LogError (object message)
		{
			System.Console.Error.WriteLine ("Error: " + message);
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;

		public static float deltaTime { get; internal set; }

		public static float unscaledDeltaTime { get; internal set; }

		public static float time { get; internal set; }
	}

	public enum KeyCode
	{
		C,
		Escape,
		Space
	}

	// What a device gives, set by the host: the keys down this frame, the axes and the acceleration.
	public static class Input
	{
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();
		public static Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static Vector3 acceleration;

		public static bool GetKeyDown (KeyCode key)
		{
			return keysDown.Contains (key);
		}

		public static float GetAxis (string axisName)
		{
			float value;
			// An unknown axis name gives 0 here, while Unity throws.
			return axes.TryGetValue (axisName, out value) ? value : 0f;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280, while Unity reports the real screen width.
		/// </summary>
		public static int width = 1280;
	}

	public class HideInInspector : System.Attribute
	{
	}
}
