// Stand-in for UnityEngine's time, input, screen, scene loading, saved preferences and
// coroutine waits (Unity can't be had here), with only the members that src/ and host/ call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode { Q, W }

	public static class Input {
		public static Vector3 mousePosition;
		internal static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static bool GetKeyDown (KeyCode key) => keys.Contains(key);

		internal static void NextFrame () {
			keys = nextKeys;
			nextKeys = new HashSet<KeyCode>();
		}
	}

	public static class Screen {
		public static int width = 1080;
		public static int height = 1920;
	}

	public static class Application {
		/// <summary>
		/// Loads the scene at the end of the frame.
		/// </summary>
		public static void LoadLevel (int index) {
			Engine.sceneToLoad = index;
		}
	}

	/// <summary>
	/// Kept in a small file in the working folder, so that progress survives a restart.
	/// </summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt (string key, int defaultValue) => Values.TryGetValue(key, out int v) ? v : defaultValue;

		public static void SetInt (string key, int value) {
			Values[key] = value;
			Save();
		}

		public static void DeleteAll () {
			Values.Clear();
			Save();
		}

		static void Save () => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Waits in real time, whatever Time.timeScale is.
	/// </summary>
	public class WaitForSecondsRealtime : WaitForSeconds {
		public WaitForSecondsRealtime (float seconds) : base(seconds) {
		}
	}

	public class SpaceAttribute : Attribute {
		public SpaceAttribute (float height) {
		}
	}
}
