// Stand-in for the Unity engine (UnityEngine): only the members that the game, the example and the
// tests call, doing what they do in Unity. The frame loop and the scenes are in SceneManager.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static GameObject Instantiate (GameObject original)
		{
			var map = new Dictionary<Object, Object> ();
			Clone (original, null, map);
			// Fields that point into the original's own hierarchy point into the clone's.
			foreach (var component in map.Values.OfType<MonoBehaviour> ())
				foreach (var field in component.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (field.GetValue (component) is Object value && map.TryGetValue (value, out var inClone))
						field.SetValue (component, inClone);
			SceneManager.Awaken ();
			return (GameObject)map [original];
		}

		/// <summary>
		/// The rotation is ignored in this stub; Unity applies it to the clone.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			var clone = Instantiate (original);
			clone.transform.localPosition = position;
			return clone;
		}

		static void Clone (GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var clone = new GameObject (original.name) { tag = original.tag, activeSelf = original.activeSelf };
			map [original] = clone;
			map [original.transform] = clone.transform;
			clone.transform.parent = parent;
			clone.transform.localPosition = original.transform.localPosition;
			foreach (var component in original.components.Where (c => !(c is Transform))) {
				var copy = (Component)component.MemberwiseClone ();
				copy.gameObject = clone;
				if (copy is MonoBehaviour behaviour)
					behaviour.awoken = behaviour.started = false;
				clone.components.Add (copy);
				map [component] = copy;
			}
			foreach (var child in original.transform.children)
				Clone (child.gameObject, clone.transform, map);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		internal bool activeSelf = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			SceneManager.objects.Add (this);
		}

		public GameObject gameObject => this;

		/// <summary>Active in hierarchy: its own flag and all its parents'.</summary>
		public bool active => activeSelf && (transform.parent == null || transform.parent.gameObject.active);

		/// <summary>
		/// Awake is not called here; it waits for the next Awaken (scene load, SetActive(true) or
		/// Instantiate), while Unity calls Awake during AddComponent on an active object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T GetComponentInChildren<T> ()
		{
			if (!active)
				return default;
			return components.OfType<T> ().Concat (transform.children.Select (c => c.gameObject.GetComponentInChildren<T> ()))
				.FirstOrDefault (c => c != null);
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
			if (value)
				SceneManager.Awaken ();
			else
				SceneManager.routines.RemoveAll (r => !r.owner.gameObject.active);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) =>
			SceneManager.objects.Where (o => o.active && o.tag == tag).ToArray ();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;

		/// <summary>
		/// Setting a parent keeps localPosition in this stub, so the world position moves with the
		/// parent, while Unity's parent setter keeps the world position.
		/// </summary>
		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		/// <summary>World position: the parents' positions plus localPosition.</summary>
		public Vector3 position => parent == null ? localPosition : parent.position + localPosition;
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		internal void Call (string method, params object[] arguments) =>
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, arguments);

		public void StartCoroutine (IEnumerator routine)
		{
			var running = new SceneManager.Routine { owner = this, routine = routine };
			SceneManager.routines.Add (running);
			SceneManager.Step (running);
		}

		public void StopCoroutine (IEnumerator routine) => SceneManager.routines.RemoveAll (r => r.routine == routine);

		public void InvokeRepeating (string method, float time, float repeatRate) =>
			SceneManager.invokes.Add (new SceneManager.Invoke { owner = this, method = method, due = SceneManager.time + time, rate = repeatRate });

		public void CancelInvoke (string method) => SceneManager.invokes.RemoveAll (i => i.owner == this && i.method == method);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public override string ToString () => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y);
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion ();
	}

	public static class Random
	{
		static System.Random generator = new System.Random ();

		/// <summary>An int from min up to max, max left out.</summary>
		public static int Range (int min, int max) => generator.Next (min, max);

		/// <summary>
		/// The result is always below max here, while Unity's float Range can also return max.
		/// </summary>
		public static float Range (float min, float max) => min + (float)generator.NextDouble () * (max - min);
	}

	/// <summary>Kept in PlayerPrefs.json in the working directory, read and written at each call.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.json";

		static Dictionary<string, string> Read () => File.Exists (FileName)
			? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (FileName))
			: new Dictionary<string, string> ();

		static void Write (string key, string value)
		{
			var prefs = Read ();
			prefs [key] = value;
			File.WriteAllText (FileName, JsonSerializer.Serialize (prefs));
		}

		public static bool HasKey (string key) => Read ().ContainsKey (key);
		public static int GetInt (string key) => Read ().TryGetValue (key, out var value) ? int.Parse (value) : 0;
		public static void SetInt (string key, int value) => Write (key, value.ToString ());
		public static string GetString (string key) => Read ().TryGetValue (key, out var value) ? value : "";
		public static void SetString (string key, string value) => Write (key, value);
		public static void DeleteAll () => File.Delete (FileName);
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
		public static void LogWarning (object message) => Console.WriteLine (message);
		public static void LogError (object message) => Console.WriteLine (message);
	}

	/// <summary>The art is missing: each load gives a blank placeholder named by its path.</summary>
	public static class Resources
	{
		public static T Load<T> (string path) where T : Object, new() => new T { name = path };
	}

	public class Sprite : Object { }

	public class RuntimeAnimatorController : Object { }

	public class Animator : Component
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1;
		public string lastTrigger;

		/// <summary>
		/// Only the trigger's name is kept and no animation state changes, unlike Unity's Animator;
		/// lastTrigger exists only in this stub.
		/// </summary>
		public void SetTrigger (string name) => lastTrigger = name;
	}

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }

		/// <summary>
		/// The flag stays set until Stop, while in Unity isPlaying turns false when the clip ends.
		/// </summary>
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	/// <summary>A box of the given size around the object's position.</summary>
	public class Collider2D : Component
	{
		public Vector2 size = new Vector2 (1, 1);
		public bool isTrigger;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public static class Application
	{
		/// <summary>Drops every object of the current scene and builds the named one.</summary>
		public static void LoadLevel (string name) => SceneManager.Load (name);
	}

	public enum TextAnchor { UpperRight }
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Button : Component { }

	public class Toggle : Component
	{
		public bool isOn = true;
	}
}
