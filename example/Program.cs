// The start: a console program that does Unity's part and no more. It builds the scenes
// (Scenes.cs), loads "Main", runs frames on a simulated clock and reads typed commands, one a line:
//   <name> <method> [argument]   a button press or event: to the scripts of the active object of
//                                that name, else to the first active script of that type
//   wait <seconds>               game time passes, frame by frame
//   hit <object> <object>        the first collides with the second; a prefab's name fires a copy
//   show                         the scene, its active objects and the PlayerPrefs
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	public static void Main () {
		Start ();
		string line;
		while (!Host.Quit && (line = Console.ReadLine ()) != null) {
			try {
				Run (line);
			} catch (Exception e) {
				Console.WriteLine ("error: " + e.Message + " " + e.StackTrace.Split ('\n') [0].Trim ());
			}
		}
	}

	public static void Start () {
		Scenes.Register ();
		Host.Begin ("Main");
		Host.Frame ();
	}

	public static void Run (string line) {
		string[] words = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		string rest = string.Join (" ", words.Skip (1));
		if (words [0] == "show") {
			Show ();
		} else if (words [0] == "wait") {
			Host.Wait (float.Parse (rest, CultureInfo.InvariantCulture));
		} else if (words [0] == "hit") {
			Hit (words.Skip (1).ToArray ());
		} else {
			Press (words);
		}
	}

	/// <summary>
	/// The name is the shortest run of words that names an active object or a script type; the
	/// next word is the method and the rest of the line its argument. A method of several
	/// parameters takes them separated by '|'.
	/// </summary>
	static void Press (string[] words) {
		for (int i = 1; i < words.Length; i++) {
			List<MonoBehaviour> scripts = Receivers (string.Join (" ", words.Take (i)));
			if (scripts == null) {
				continue;
			}
			string argument = string.Join (" ", words.Skip (i + 1));
			string[] arguments = argument == "" ? new string[0] : argument.Split ('|');
			List<Action> calls = new List<Action> ();
			foreach (MonoBehaviour script in scripts) {
				MethodInfo method = script.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault (m => m.Name == words [i] && m.GetParameters ().Length == arguments.Length);
				if (method != null) {
					object[] values = method.GetParameters ().Select ((p, n) => Convert.ChangeType (arguments [n], p.ParameterType, CultureInfo.InvariantCulture)).ToArray ();
					calls.Add (() => method.Invoke (script, BindingFlags.DoNotWrapExceptions, null, values, null));
				}
			}
			if (calls.Count == 0) {
				Console.WriteLine ("no script of " + string.Join (" ", words.Take (i)) + " has " + words [i]);
			}
			Host.Frame (() => calls.ForEach (call => call ()));
			return;
		}
		Console.WriteLine ("no active object or script named in: " + string.Join (" ", words));
	}

	static List<MonoBehaviour> Receivers (string name) {
		GameObject target = Active (name);
		if (target != null) {
			return target.components.OfType<MonoBehaviour> ().ToList ();
		}
		MonoBehaviour first = Host.Objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<MonoBehaviour> ()
			.FirstOrDefault (c => c.GetType ().Name == name);
		return first == null ? null : new List<MonoBehaviour> { first };
	}

	static GameObject Active (string name) {
		return Host.Objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
	}

	static void Hit (string[] words) {
		for (int i = 1; i < words.Length; i++) {
			string first = string.Join (" ", words.Take (i));
			GameObject second = Active (string.Join (" ", words.Skip (i)));
			if (second == null || !Host.Prefabs.ContainsKey (first) && Active (first) == null) {
				continue;
			}
			GameObject hitter = Active (first);
			if (Host.Prefabs.ContainsKey (first)) {
				// A fresh copy is fired, and starts before it hits.
				hitter = UnityEngine.Object.Instantiate (Host.Prefabs [first]);
				Host.Frame ();
			}
			Host.Frame (() => Host.Collide (hitter, second));
			return;
		}
		Console.WriteLine ("hit: no such pair of objects");
	}

	static void Show () {
		Console.WriteLine ("scene " + Application.loadedLevelName);
		foreach (GameObject g in Host.Objects.Where (g => g.transform.parent == null)) {
			Show (g, "");
		}
		foreach (KeyValuePair<string, object> pref in PlayerPrefs.values) {
			Console.WriteLine ("PlayerPrefs " + pref.Key + " = " + pref.Value);
		}
	}

	static void Show (GameObject g, string indent) {
		if (!g.activeSelf) {
			return;
		}
		string line = indent + g.name;
		foreach (Component c in g.components) {
			if (c is Text text) {
				line += " \"" + text.text.Replace ("\n", "\\n") + "\"" + (text.alpha < 1 ? " alpha " + text.alpha : "");
			} else if (c is Toggle toggle) {
				line += " isOn " + toggle.isOn;
			} else if (c is Image image) {
				line += " fill " + image.fillAmount;
			} else if (c is Animator animator) {
				line += string.Concat (animator.values.Select (v => " " + v.Key + "=" + v.Value));
			} else if (c is AudioSource audio && audio.isPlaying) {
				line += " (audio playing)";
			}
		}
		Console.WriteLine (line);
		foreach (Transform child in g.transform.children) {
			Show (child.gameObject, indent + "  ");
		}
	}
}
