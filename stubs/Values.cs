// Stand-in for the Unity engine: value types, the static services (Time, Random, PlayerPrefs,
// Application, Screen, Input, Debug) and the attributes that the game uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color Lerp(Color from, Color to, float t)
		{
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public enum Space { World, Self }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
	public enum KeyCode { None, Escape }
	public static class SleepTimeout { public const int NeverSleep = -1; }
	public enum ScreenOrientation { AutoRotation }
	public enum RuntimePlatform { Android }
	public enum SystemLanguage { English }

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// time, deltaTime and realtimeSinceStartup are writable fields that nothing in this class
		/// advances; Unity's are read-only and move on by themselves.
		/// </summary>
		public static float deltaTime;
		public static float time;
		public static float realtimeSinceStartup;
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		/// <summary>The integer form excludes max.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : generator.Next(min, max);
		}

		/// <summary>The float form includes max.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}
	}

	/// <summary>Kept in PlayerPrefs.txt under Application.persistentDataPath: loaded on first use, written by Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string path { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> prefs
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(path))
						foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split('\t')))
							values[line[1]] = line[0] == "i" ? int.Parse(line[2]) : line[0] == "f" ? float.Parse(line[2], CultureInfo.InvariantCulture) : (object)line[2];
				}
				return values;
			}
		}

		internal static void Unload()
		{
			values = null;
		}

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return prefs.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }

		public static void Save()
		{
			File.WriteAllLines(path, prefs.Select(p => string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}",
				p.Value is int ? "i" : p.Value is float ? "f" : "s", p.Key, p.Value)));
		}
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string persistentDataPath;
		/// <summary>
		/// isEditor, platform and systemLanguage are fixed at false, Android and English here;
		/// Unity reports the real ones.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		internal static bool quit;

		public static void Quit()
		{
			PlayerPrefs.Save();
			quit = true;
		}
	}

	public static class Screen
	{
		public static int width, height;
		public static int sleepTimeout;
		public static bool autorotateToLandscapeRight, autorotateToLandscapeLeft, autorotateToPortrait, autorotateToPortraitUpsideDown;
		public static ScreenOrientation orientation;
	}

	/// <summary>The host sets the input of one frame.</summary>
	public static class Input
	{
		internal static KeyCode key;
		internal static bool mouseDown;
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode code) { return key == code; }
		/// <summary>
		/// Any button other than 0 always reads false here; Unity reports buttons 1 and 2 as well.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}
}
