// The start: does Unity's part and no more. It loads the menu scene, runs frames, takes typed
// commands as a player's taps (shared/jobs.md, "How the host is driven") and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	static void Main () {
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) {
			Run(line);
		}
	}

	/// <summary>
	/// Loads the menu scene with nothing left of an earlier run in memory.
	/// </summary>
	public static void Start () {
		Scenes.Register();
		Engine.Reset();
		Engine.LoadScene(0);
	}

	public static void Run (string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		if (words[0] == "key" && Enum.TryParse(words.ElementAtOrDefault(1), out KeyCode key)) {
			Input.nextKeys.Add(key);
		} else if (words[0] == "mouse" && words.Length == 3) {
			Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
		} else if (words[0] == "wait" && words.Length == 2) {
			Wait(Number(words[1]));
			Console.Write(Screen());
		} else if (words.Length < 2) {
			Console.WriteLine("unknown command: " + line);
		} else {
			Tap(words[0], words[1], words.Skip(2).ToArray());
		}
	}

	/// <summary>
	/// Calls the public method of the script on the active object, as a button's listener would.
	/// </summary>
	static void Tap (string objectName, string methodName, string[] args) {
		GameObject obj = Engine.objects.Find(o => o.name == objectName && o.activeInHierarchy);
		if (obj == null) {
			Console.WriteLine("no active object " + objectName);
			return;
		}
		var tap = obj.components.OfType<MonoBehaviour>()
			.Select(b => (script: b, method: b.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)))
			.FirstOrDefault(t => t.method?.GetParameters().Length == args.Length);
		if (tap.method == null) {
			Console.WriteLine(objectName + " has no method " + methodName + " taking " + args.Length + " argument(s)");
			return;
		}
		try {
			var parameters = tap.method.GetParameters();
			tap.method.Invoke(tap.script, args.Select((a, i) => Convert.ChangeType(a, parameters[i].ParameterType, CultureInfo.InvariantCulture)).ToArray());
		} catch (Exception e) {
			Console.WriteLine("error: " + (e.InnerException ?? e).Message);
		}
	}

	static void Wait (float seconds) {
		for (int i = 0; i < Math.Round(seconds * 60); i++) {
			Engine.Frame(1 / 60f);
		}
	}

	/// <summary>
	/// One line for each active object that shows a text or a sprite.
	/// </summary>
	public static string Screen () {
		string screen = "";
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy)) {
			Component shown = o.components.Find(c => c is Text || c is TextMesh || c is Image || c is SpriteRenderer);
			if (shown != null) {
				screen += string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.0}, {2:0.0}) {3}\n", o.name, o.transform.position.x, o.transform.position.y, Shown(shown));
			}
		}
		return screen + "\n";
	}

	static string Shown (Component c) {
		return c switch {
			Text text => text.text,
			TextMesh text => text.text,
			Image image => image.sprite?.name,
			SpriteRenderer sprite => sprite.sprite?.name,
			_ => null
		};
	}

	static float Number (string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
