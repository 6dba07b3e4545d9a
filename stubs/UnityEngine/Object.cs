// Stand-in for Unity (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, with only the members that the project calls. Unity does not run
// here; Host.cs runs the scripts' lifecycle.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool (Object o)
		{
			return o != null && !o.destroyed;
		}

		/// <summary>Active objects only, in the order they were made.</summary>
		public static T FindObjectOfType<T> () where T : Object
		{
			return Host.Find<T> ().FirstOrDefault ();
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return Host.Find<T> ().ToArray ();
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return Host.Copy (original);
		}

		public static void Destroy (Object obj)
		{
			Host.Destroy (obj, 0);
		}

		public static void Destroy (Object obj, float t)
		{
			Host.Destroy (obj, t);
		}

		internal Object Clone ()
		{
			return (Object)MemberwiseClone ();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true;

		public string tag = "Untagged";

		public GameObject (string name)
		{
			this.name = name;
			// The stand-in gives every object a RectTransform, which is a Transform.
			transform = new RectTransform ();
			transform.gameObject = this;
			components.Add (transform);
			Host.Created (this);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			Host.SetActive (this, value);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			Host.Added (component);
			return component;
		}

		public T GetComponent<T> () where T : class
		{
			return components.OfType<T> ().FirstOrDefault ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> () where T : class
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state kept by Host: Awake has run, Start has run, OnEnable has run without OnDisable.
		internal bool awake, started, live;

		public void StartCoroutine (IEnumerator routine)
		{
			Host.StartCoroutine (this, routine);
		}

		public void Invoke (string methodName, float time)
		{
			Host.Invoke (this, methodName, time);
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		public Vector3 forward = new Vector3 (0, 0, 1);

		public Transform parent { get; private set; }

		public int childCount {
			get { return children.Count; }
		}

		/// <summary>The stand-in keeps no local layout, so positions stay as they are either way.</summary>
		public void SetParent (Transform parent, bool worldPositionStays)
		{
			if (this.parent != null) {
				this.parent.children.Remove (this);
			}
			this.parent = parent;
			if (parent != null) {
				parent.children.Add (this);
			}
		}
	}

	public class RectTransform : Transform
	{
	}
}
