// Stand-in for Unity's scene loading and player loop (UnityEngine.SceneManagement): the scenes that
// the host registers, the objects of the loaded scene, and frames at a fixed 1/60 s of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public double due;
		}

		internal class Invoke
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float rate;
		}

		/// <summary>The builders of the scenes, by name; the host registers them.</summary>
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		/// <summary>Every object of the loaded scene; a prefab is taken out of it by its builder.</summary>
		public static List<GameObject> objects = new List<GameObject> ();
		internal static List<Routine> routines = new List<Routine> ();
		internal static List<Invoke> invokes = new List<Invoke> ();
		internal static double time;
		const double Frame = 1.0 / 60, Early = 1e-6;
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)> ();

		internal static void Load (string name)
		{
			objects.Clear ();
			routines.Clear ();
			invokes.Clear ();
			contacts.Clear ();
			scenes [name] ();
			Awaken ();
		}

		/// <summary>The components of type T on the scene's active objects.</summary>
		static List<T> Active<T> () => objects.Where (o => o.active).SelectMany (o => o.components.OfType<T> ()).ToList ();

		/// <summary>Awake, once, for each behaviour of an active object.</summary>
		internal static void Awaken ()
		{
			foreach (var behaviour in Active<MonoBehaviour> ().Where (b => !b.awoken)) {
				behaviour.awoken = true;
				behaviour.Call ("Awake");
			}
		}

		/// <summary>Runs a coroutine to its next yield; null waits a frame, WaitForSeconds that long.</summary>
		internal static void Step (Routine running)
		{
			if (!running.routine.MoveNext ())
				routines.Remove (running);
			else
				running.due = time + (running.routine.Current is WaitForSeconds wait ? wait.seconds : Frame / 2);
		}

		/// <summary>One frame: Start, Update, due invokes and coroutines, then trigger contacts.</summary>
		public static void NextFrame ()
		{
			time += Frame;
			foreach (var behaviour in Active<MonoBehaviour> ())
				if (!behaviour.started && behaviour.gameObject.active) {
					behaviour.started = true;
					behaviour.Call ("Start");
				}
			foreach (var behaviour in Active<MonoBehaviour> ())
				if (behaviour.started && behaviour.gameObject.active)
					behaviour.Call ("Update");
			foreach (var invoke in invokes.ToList ())
				if (invokes.Contains (invoke) && invoke.due <= time + Early) {
					invoke.due += invoke.rate;
					invoke.owner.Call (invoke.method);
				}
			foreach (var running in routines.ToList ())
				if (routines.Contains (running) && running.due <= time + Early)
					Step (running);
			var boxes = Active<Collider2D> ();
			var touching = new HashSet<(Collider2D, Collider2D)> ();
			foreach (var trigger in boxes.Where (b => b.isTrigger))
				foreach (var other in boxes.Where (b => b != trigger && Overlap (trigger, b))) {
					touching.Add ((trigger, other));
					if (!contacts.Contains ((trigger, other)))
						foreach (var behaviour in trigger.gameObject.components.OfType<MonoBehaviour> ().ToList ())
							behaviour.Call ("OnTriggerEnter2D", other);
				}
			contacts = touching;
		}

		static bool Overlap (Collider2D a, Collider2D b)
		{
			Vector3 p = a.transform.position, q = b.transform.position;
			return Math.Abs (p.x - q.x) < (a.size.x + b.size.x) / 2 && Math.Abs (p.y - q.y) < (a.size.y + b.size.y) / 2;
		}
	}
}
