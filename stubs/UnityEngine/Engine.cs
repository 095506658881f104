// A plain stand-in for the Unity engine, the host of the game's scripts: the player loop that the host calls one frame
// at a time, and the engine's services (time, input, physics, preferences, levels, log), written from what src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class PlayerLoop {
		internal class Timer { public MonoBehaviour owner; public string method; public float due, repeat; }

		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Timer> invokes = new List<Timer>();
		internal static List<Object> destroying = new List<Object>();
		internal static string loading;
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
		static Dictionary<GameObject, bool> visible = new Dictionary<GameObject, bool>();

		// takes a host-made object and its children out of the scene: a prefab that only Instantiate uses
		public static GameObject Prefab (GameObject go) {
			objects.Remove(go);
			foreach (Transform child in go.transform) Prefab(child.gameObject);
			return go;
		}

		public static void Frame (float deltaTime) {
			if (loading != null) Load();
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			// Awake runs here, at the start of the frame after an object is created. In Unity,
			// Awake runs during the load or the Instantiate call itself.
			foreach (MonoBehaviour b in Behaviours()) if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			foreach (MonoBehaviour b in Behaviours()) if (!b.started && b.enabled) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in Behaviours()) if (b.enabled) Call(b, "Update");
			foreach (Timer t in invokes.ToList()) {
				if (t.due > Time.time || !invokes.Contains(t)) continue;
				if (t.repeat > 0f) t.due += t.repeat; else invokes.Remove(t);
				Call(t.owner, t.method);
			}
			List<BoxCollider> boxes = Boxes();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					// Any two overlapping boxes on active objects get OnTriggerEnter. Unity sends
					// it only when a collider is a trigger and a Rigidbody is involved.
					if (!boxes[i].Overlaps(boxes[j])) continue;
					now.Add((boxes[i], boxes[j]));
					if (touching.Contains((boxes[i], boxes[j]))) continue;
					Send(boxes[i].gameObject, "OnTriggerEnter", boxes[j]);
					Send(boxes[j].gameObject, "OnTriggerEnter", boxes[i]);
				}
			}
			touching = now;
			foreach (GameObject o in objects.ToList()) {
				// Visibility here is only whether the object is active in the hierarchy. Unity
				// uses a renderer seen by a camera.
				bool seen = o.activeInHierarchy, was;
				visible.TryGetValue(o, out was);
				if (seen == was) continue;
				visible[o] = seen;
				Send(o, seen ? "OnBecameVisible" : "OnBecameInvisible");
			}
			foreach (Object o in destroying) if (o is GameObject) Remove((GameObject)o);
			destroying.Clear();
			invokes.RemoveAll(t => t.owner.destroyed);
			Input.heldBefore = new HashSet<KeyCode>(Input.held);
		}

		// the BoxColliders of the scene's active objects
		internal static List<BoxCollider> Boxes () {
			return objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<BoxCollider>()).Where(b => b != null).ToList();
		}

		static List<MonoBehaviour> Behaviours () {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		// every method of that name on the object's enabled behaviours
		internal static bool Send (GameObject go, string method, params object[] args) {
			bool received = false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) if (b.enabled) received |= Call(b, method, args);
			return received;
		}

		static bool Call (MonoBehaviour b, string method, params object[] args) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || m.GetParameters().Length != args.Length) return false;
			try {
				m.Invoke(b, args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		static void Remove (GameObject go) {
			foreach (Transform child in go.transform) Remove(child.gameObject);
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>()) if (b.awoken) Call(b, "OnDestroy");
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			go.transform.parent = null;
			objects.Remove(go);
			visible.Remove(go);
		}

		static void Load () {
			foreach (GameObject o in objects.ToList()) if (o.transform.parent == null) Remove(o);
			invokes.Clear();
			touching.Clear();
			visible.Clear();
			destroying.Clear();
			string name = loading;
			loading = null;
			Application.levels[name]();
		}
	}

	public static class Application {
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static bool quit;

		public static void Quit () { quit = true; }

		// the level is built at the start of the next frame
		public static void LoadLevel (string name) {
			if (levels.ContainsKey(name)) PlayerLoop.loading = name;
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode { Escape, LeftArrow, RightArrow, UpArrow, DownArrow }

	public struct Touch {
		public Vector2 position;
	}

	// the host holds keys, rests fingers and tilts the phone
	public static class Input {
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
		public static List<Vector2> touches = new List<Vector2>();
		public static Vector3 acceleration;

		public static bool GetKey (KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown (KeyCode key) { return held.Contains(key) && !heldBefore.Contains(key); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch (int index) { return new Touch { position = touches[index] }; }
	}

	public static class Screen {
		/// <summary>
		/// The screen is always 1280 by 720, where Unity reports the device's real resolution.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		// the nearest BoxCollider of the scene's active objects along the ray
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach (BoxCollider box in PlayerLoop.Boxes()) {
				float distance = box.Enter(origin, direction);
				if (distance >= 0f && distance <= nearest) {
					nearest = distance;
					hitInfo.transform = box.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public static class Debug {
		public static void Log (object message) { Console.Error.WriteLine(message); }
		public static void LogError (object message) { Console.Error.WriteLine("Error: " + message); }
		/// <summary>
		/// The body is empty, so nothing is drawn, unlike Unity, which draws the line in the Scene
		/// view.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	// kept in memory for the run
	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static string GetString (string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string ? (string)v : defaultValue; }
		public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int ? (int)v : defaultValue; }
		public static void SetString (string key, string value) { values[key] = value; }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static bool HasKey (string key) { return values.ContainsKey(key); }
		public static void DeleteKey (string key) { values.Remove(key); }
	}

	// the host's keyboard fills the one opened last
	public class TouchScreenKeyboard {
		public static TouchScreenKeyboard current;
		public string text;
		public bool done, wasCanceled;

		public static TouchScreenKeyboard Open (string text) { return current = new TouchScreenKeyboard { text = text }; }
	}
}
