// A plain stand-in for the Unity engine, the host of the game's scripts: its objects, components and transforms,
// written from what the scripts in src/ call. PlayerLoop (Engine.cs) plays them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) { return o != null && !o.destroyed; }

		public static void Destroy (Object obj) { PlayerLoop.destroying.Add(obj); }

		// a copy of a GameObject, its children and its components, whose references inside the copied hierarchy point at the copies
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			// Only a GameObject can be copied here, and any other object fails this cast, unlike
			// Unity, which also clones a single component together with its GameObject.
			GameObject copy = Copy((GameObject)original, copies);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in copies.Values.OfType<Component>()) {
				for (System.Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue(c);
						if (value is Object && copies.ContainsKey((Object)value)) f.SetValue(c, copies[(Object)value]);
					}
				}
			}
			return copy;
		}

		static GameObject Copy (GameObject original, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(original.name);
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			copy.SetActive(original.activeSelf);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.rotation = original.transform.rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				copies[c] = clone;
			}
			foreach (Transform child in original.transform) Copy(child.gameObject, copies).transform.parent = copy.transform;
			return copy;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.objects.Add(this);
		}

		/// <summary>
		/// Only the flag changes here, unlike Unity, which also runs OnEnable or OnDisable on the
		/// object's scripts when its active state changes.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components) if (c is T) return (T)c;
			return null;
		}

		public Component GetComponent (string type) {
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void Invoke (string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			PlayerLoop.invokes.Add(new PlayerLoop.Timer { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}
		public void CancelInvoke (string methodName) { PlayerLoop.invokes.RemoveAll(t => t.owner == this && t.method == methodName); }
		public void SendMessage (string methodName) {
			if (!PlayerLoop.Send(gameObject, methodName)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public static void print (object message) { Debug.Log(message); }
	}

	// position is the parent's position plus localPosition; setting the parent keeps the world position
	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		/// <summary>
		/// The parent's rotation and scale are ignored here, unlike Unity, which rotates and scales
		/// localPosition by every parent.
		/// </summary>
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public void Rotate (float xAngle, float yAngle, float zAngle) { rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
		public IEnumerator GetEnumerator () { return children.ToArray().GetEnumerator(); }
	}

	public class Collider : Component { }

	// an axis-aligned box around position + center
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal Vector3 min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 max { get { return transform.position + center + size * 0.5f; } }

		internal bool Overlaps (BoxCollider other) {
			Vector3 a = min, b = max, c = other.min, d = other.max;
			return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
		}

		// distance along the ray to where it enters the box, or -1 when it misses
		internal float Enter (Vector3 origin, Vector3 direction) {
			Vector3 a = min, b = max;
			float near = 0f, far = float.MaxValue;
			Slab(origin.x, direction.x, a.x, b.x, ref near, ref far);
			Slab(origin.y, direction.y, a.y, b.y, ref near, ref far);
			Slab(origin.z, direction.z, a.z, b.z, ref near, ref far);
			return near <= far ? near : -1f;
		}

		static void Slab (float origin, float direction, float min, float max, ref float near, ref float far) {
			if (direction == 0f) {
				if (origin < min || origin > max) far = -1f;
				return;
			}
			float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
			near = System.Math.Max(near, System.Math.Min(t1, t2));
			far = System.Math.Min(far, System.Math.Max(t1, t2));
		}
	}

	public class AudioSource : Component {
		public float pitch = 1f;
		public float volume = 1f;
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true once set, unlike Unity, which clears it when the clip ends.
		/// </summary>
		public void Play () { isPlaying = true; }
	}

	public class Material : Object { }

	public class Skybox : Component {
		public Material material;
	}
}
