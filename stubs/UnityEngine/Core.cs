// Stand-in for Unity (UnityEngine and UnityEngine.SceneManagement): Vector3, Quaternion, Mathf,
// Time, Debug, WaitForSeconds, PlayerPrefs, Application and SceneManager, with only the members
// that the project calls. PlayerPrefs are kept in memory for the run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3 (0, 0, 0); }
		}

		public static Vector3 one {
			get { return new Vector3 (1, 1, 1); }
		}

		public Vector3 normalized {
			get {
				float length = (float)Math.Sqrt (x * x + y * y + z * z);
				// Unity returns zero for any length below a small epsilon, while this stub does so
				// only for a length of exactly zero.
				return length > 0 ? this * (1 / length) : zero;
			}
		}

		public static Vector3 operator * (Vector3 v, float d)
		{
			return new Vector3 (v.x * d, v.y * d, v.z * d);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity {
			get { return new Quaternion (); }
		}
	}

	public static class Mathf
	{
		public static float Floor (float f)
		{
			return (float)Math.Floor (f);
		}

		public static int FloorToInt (float f)
		{
			return (int)Math.Floor (f);
		}

		public static float Round (float f)
		{
			return (float)Math.Round (f);
		}
	}

	public static class Time
	{
		/// <summary>Scaled game time since the run began; WaitForSeconds, Invoke and Destroy use it.</summary>
		internal static double now;

		public static float timeScale = 1;

		public static float deltaTime { get; internal set; }

		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.WriteLine ("Error: " + message);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object> ();

		public static bool HasKey (string key)
		{
			return values.ContainsKey (key);
		}

		public static string GetString (string key)
		{
			return values.TryGetValue (key, out object value) && value is string s ? s : "";
		}

		public static int GetInt (string key)
		{
			return values.TryGetValue (key, out object value) && value is int i ? i : 0;
		}

		public static float GetFloat (string key)
		{
			return values.TryGetValue (key, out object value) && value is float f ? f : 0;
		}

		public static void SetString (string key, string value)
		{
			values [key] = value;
		}

		public static void SetInt (string key, int value)
		{
			values [key] = value;
		}

		public static void SetFloat (string key, float value)
		{
			values [key] = value;
		}

		public static void DeleteAll ()
		{
			values.Clear ();
		}
	}

	public static class Application
	{
		public static string bundleIdentifier {
			// This stub returns a fixed identifier, whereas Unity returns the application's own
			// bundle identifier.
			get { return "com.example.game"; }
		}

		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel (int index)
		{
			Host.Load (Host.SceneAt (index));
		}

		/// <summary>No browser here: the address is printed.</summary>
		public static void OpenURL (string url)
		{
			Console.WriteLine ("OpenURL " + url);
		}

		public static void Quit ()
		{
			// Unity ignores Quit in the editor; here it prints a line and sets Host.Quit, which
			// ends the command loop.
			Console.WriteLine ("Application.Quit");
			Host.Quit = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (string sceneName)
		{
			Host.Load (sceneName);
		}
	}
}
