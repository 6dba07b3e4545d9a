// Stand-in for Unity (UnityEngine): AudioSource, AudioClip, Rigidbody, BoxCollider, Collision,
// Animator and NavMeshAgent, with only the members that the project calls. Nothing is heard,
// simulated or animated: each keeps what it was told, so that it can be shown and checked.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		internal readonly List<AudioClip> played = new List<AudioClip> ();

		public AudioClip clip;
		public float volume = 1;

		public bool isPlaying { get; private set; }

		public void Play ()
		{
			played.Add (clip);
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip clip)
		{
			played.Add (clip);
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1, drag, angularDrag;
		public Vector3 velocity;
	}

	public class BoxCollider : Component
	{
		public Vector3 size = Vector3.one;
	}

	public class Collision
	{
		internal Collision (GameObject gameObject)
		{
			this.gameObject = gameObject;
		}

		public GameObject gameObject { get; private set; }
	}

	public class Animator : Behaviour
	{
		internal readonly SortedDictionary<string, object> values = new SortedDictionary<string, object> ();

		public void SetBool (string name, bool value)
		{
			values [name] = value;
		}

		public void SetTrigger (string name)
		{
			values [name] = "trigger";
		}
	}

	public class NavMeshAgent : Behaviour
	{
		internal Vector3 destination;

		public bool SetDestination (Vector3 target)
		{
			destination = target;
			return true;
		}
	}
}
