// Stand-in for the Unity engine (not Unity): value types and the static services the scripts use.
using System;
using System.IO;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static implicit operator int(LayerMask m) { return m.value; }
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) { t = t < 0 ? 0 : t > 1 ? 1 : t; return a + (b - a) * t; }
		public static float Floor(float f) { return (float)Math.Floor(f); }
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();
		/// <summary>The maximum is excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// Unity's float Range can return the maximum. NextDouble is always below 1, so here the
		/// maximum is never returned.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720, where Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Application
	{
		static string dataPath;
		public static int targetFrameRate { get; set; } = 60;
		public static string version { get { return "1.0"; } }

		/// <summary>Settable by the host; by default a per-user folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
					dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GameSaves");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			// Unity's persistentDataPath is read-only. This setter lets the host point saves
			// elsewhere.
			set { dataPath = value; }
		}

		/// <summary>Carried out at the end of the frame.</summary>
		public static void LoadLevel(string name) { Host.pendingLoad = name; }
	}

	public enum KeyCode { None, Space, Return, Escape, LeftArrow, RightArrow, UpArrow, DownArrow }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Host.HeldKeys.Contains(key); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
