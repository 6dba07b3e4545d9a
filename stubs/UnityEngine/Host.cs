// Stand-in for Unity's player loop. This is not Unity API but the part of the engine that runs
// the scripts: scenes registered by name and build index and built by code, the lifecycle as in
// Unity (Awake and OnEnable, Start before the first Update, Update each frame, coroutines, Invoke,
// OnDisable, Destroy and scene loads at the end of the frame) and physics contacts, on a simulated
// clock: a fixed frame time scaled by Time.timeScale. It never sleeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 0.02f;

		/// <summary>Set by Application.Quit.</summary>
		public static bool Quit;

		/// <summary>The loaded scene's prefabs by name: objects that are not in the scene, copied by Instantiate.</summary>
		public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject> ();

		/// <summary>The loaded scene's objects, in the order they were made.</summary>
		internal static List<GameObject> Objects = new List<GameObject> ();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double until;
			public int frame;
		}

		class Timed
		{
			public MonoBehaviour owner;
			public string method;
			public GameObject target;
			public double at;
		}

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly Dictionary<int, string> buildIndex = new Dictionary<int, string> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly List<Timed> invokes = new List<Timed> ();
		static readonly List<Timed> destroys = new List<Timed> ();
		static string pendingScene;
		static bool building;
		static int frameCount;

		public static void AddScene (string name, int index, Action build)
		{
			scenes [name] = build;
			buildIndex [index] = name;
		}

		/// <summary>A new run: empty PlayerPrefs, clock at zero, the scene loaded at once.</summary>
		public static void Begin (string scene)
		{
			PlayerPrefs.DeleteAll ();
			Quit = false;
			Time.timeScale = 1;
			Time.now = 0;
			LoadNow (scene);
		}

		/// <summary>Takes an object made while a scene is built out of the scene, as a prefab.</summary>
		public static GameObject Prefab (GameObject prefab)
		{
			foreach (GameObject g in Tree (prefab)) {
				Objects.Remove (g);
			}
			Prefabs [prefab.name] = prefab;
			return prefab;
		}

		/// <summary>
		/// One frame: Start for new scripts, the player's input (a button press, a contact), Update,
		/// coroutines, Invoke, Start for scripts woken in the frame, then the end of the frame.
		/// </summary>
		public static void Frame (Action input = null)
		{
			frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			List<MonoBehaviour> live = StartNew ();
			input?.Invoke ();
			foreach (MonoBehaviour m in live) {
				if (m.live) {
					Call (m, "Update");
				}
			}
			foreach (Routine r in routines.ToList ()) {
				if (r.frame < frameCount && Time.now >= r.until - 1e-6) {
					Step (r);
				}
			}
			foreach (Timed i in Due (invokes)) {
				if (!i.owner.destroyed) {
					Call (i.owner, i.method);
				}
			}
			StartNew ();
			foreach (Timed d in Due (destroys)) {
				DestroyNow (d.target);
			}
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				LoadNow (scene);
				// The new scene's first frame, so that it is on the screen.
				Frame ();
			}
		}

		/// <summary>Frames for this many seconds of unscaled time, so a paused game stands still.</summary>
		public static void Wait (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds / FrameTime) && !Quit; i++) {
				Frame ();
			}
		}

		/// <summary>A physics contact: the first object's scripts get OnCollisionEnter with the second.</summary>
		public static void Collide (GameObject first, GameObject second)
		{
			foreach (MonoBehaviour m in Scripts (new[] { first }).Where (m => m.live).ToList ()) {
				Call (m, "OnCollisionEnter", new Collision (second));
			}
		}

		internal static IEnumerable<GameObject> Tree (GameObject g)
		{
			yield return g;
			foreach (Transform child in g.transform.children.ToList ()) {
				foreach (GameObject d in Tree (child.gameObject)) {
					yield return d;
				}
			}
		}

		internal static IEnumerable<T> Find<T> ()
		{
			return Objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ();
		}

		internal static string SceneAt (int index)
		{
			return buildIndex [index];
		}

		internal static void Load (string scene)
		{
			pendingScene = scene;
		}

		internal static void Created (GameObject g)
		{
			Objects.Add (g);
		}

		internal static void Added (Component c)
		{
			if (c is MonoBehaviour && !building && Objects.Contains (c.gameObject)) {
				Wake (new[] { c.gameObject });
			}
		}

		internal static void SetActive (GameObject g, bool value)
		{
			if (g.active == value) {
				return;
			}
			List<MonoBehaviour> live = Scripts (Tree (g)).Where (m => m.live).ToList ();
			g.active = value;
			if (building || !Objects.Contains (g)) {
				return;
			}
			if (value) {
				Wake (Tree (g));
			} else {
				Disable (live);
			}
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add (r);
			Step (r);
		}

		internal static void Invoke (MonoBehaviour owner, string method, float time)
		{
			invokes.Add (new Timed { owner = owner, method = method, at = Time.now + time });
		}

		internal static void Destroy (Object obj, float time)
		{
			destroys.Add (new Timed { target = (GameObject)obj, at = Time.now + time });
		}

		/// <summary>Copies the object with its children and scripts; fields that point inside it point at the copies.</summary>
		internal static T Copy<T> (T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = CopyTree (source, null, map);
			foreach (Component c in map.Values.OfType<Component> ().Where (c => !(c is Transform))) {
				Relink (c, map);
			}
			if (!building) {
				Wake (Tree (copy));
			}
			return (T)map [original];
		}

		static GameObject CopyTree (GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (g.name) { tag = g.tag, active = g.active };
			map [g] = copy;
			map [g.transform] = copy.transform;
			copy.transform.position = g.transform.position;
			copy.transform.rotation = g.transform.rotation;
			copy.transform.localScale = g.transform.localScale;
			copy.transform.forward = g.transform.forward;
			copy.transform.SetParent (parent, false);
			foreach (Component c in g.components.Where (c => !(c is Transform))) {
				Component n = (Component)c.Clone ();
				if (n is MonoBehaviour m) {
					m.awake = m.started = m.live = false;
				}
				copy.components.Add (n);
				map [c] = n;
			}
			foreach (Transform child in g.transform.children) {
				CopyTree (child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static void Relink (Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType (); t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue (c);
					if (value is Object o && map.ContainsKey (o)) {
						f.SetValue (c, map [o]);
					} else if (value is Object[] array) {
						Array copy = (Array)array.Clone ();
						for (int i = 0; i < array.Length; i++) {
							if (array [i] != null && map.ContainsKey (array [i])) {
								copy.SetValue (map [array [i]], i);
							}
						}
						f.SetValue (c, copy);
					} else if (value is ICollection && !(value is Array)) {
						f.SetValue (c, Activator.CreateInstance (f.FieldType, value));
					}
				}
			}
		}

		static void LoadNow (string scene)
		{
			Disable (Scripts (Objects).Where (m => m.live).ToList ());
			foreach (GameObject g in Objects) {
				g.destroyed = true;
				g.components.ForEach (c => c.destroyed = true);
			}
			Objects = new List<GameObject> ();
			pendingScene = null;
			Prefabs.Clear ();
			routines.Clear ();
			invokes.Clear ();
			destroys.Clear ();
			building = true;
			scenes [scene] ();
			building = false;
			Application.loadedLevelName = scene;
			Time.timeSinceLevelLoad = 0;
			Wake (Objects);
		}

		static void DestroyNow (GameObject g)
		{
			if (g.destroyed) {
				return;
			}
			List<GameObject> tree = Tree (g).ToList ();
			Disable (Scripts (tree).Where (m => m.live).ToList ());
			foreach (GameObject d in tree) {
				d.destroyed = true;
				d.components.ForEach (c => c.destroyed = true);
				Objects.Remove (d);
			}
			g.transform.SetParent (null, false);
		}

		static void Wake (IEnumerable<GameObject> objects)
		{
			foreach (MonoBehaviour m in Scripts (objects).ToList ()) {
				if (!m.destroyed && m.gameObject.activeInHierarchy && !m.awake) {
					m.awake = true;
					Call (m, "Awake");
				}
				if (!m.destroyed && m.gameObject.activeInHierarchy && m.enabled && !m.live) {
					m.live = true;
					Call (m, "OnEnable");
				}
			}
		}

		static void Disable (List<MonoBehaviour> scripts)
		{
			foreach (MonoBehaviour m in scripts) {
				m.live = false;
				Call (m, "OnDisable");
			}
		}

		static List<MonoBehaviour> StartNew ()
		{
			List<MonoBehaviour> live = Scripts (Objects).Where (m => m.live).ToList ();
			foreach (MonoBehaviour m in live.Where (m => !m.started)) {
				if (m.live) {
					m.started = true;
					Call (m, "Start");
				}
			}
			return live;
		}

		static IEnumerable<MonoBehaviour> Scripts (IEnumerable<GameObject> objects)
		{
			return objects.SelectMany (g => g.components).OfType<MonoBehaviour> ();
		}

		static List<Timed> Due (List<Timed> timed)
		{
			List<Timed> due = timed.Where (t => Time.now >= t.at - 1e-6).ToList ();
			timed.RemoveAll (due.Contains);
			return due;
		}

		/// <summary>A coroutine runs to its next yield; it stops once its script is disabled or destroyed.</summary>
		static void Step (Routine r)
		{
			if (!r.owner.live || !r.body.MoveNext ()) {
				routines.Remove (r);
				return;
			}
			r.frame = frameCount;
			r.until = Time.now + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
		}

		static void Call (MonoBehaviour m, string name, params object[] args)
		{
			if (!methods.TryGetValue ((m.GetType (), name), out MethodInfo method)) {
				methods [(m.GetType (), name)] = method = m.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			method?.Invoke (m, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : args, null);
		}
	}
}
