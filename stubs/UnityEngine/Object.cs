// A plain stand-in for the Unity 4 engine (Unity can't run here): objects, components and their messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Only a GameObject can be copied in this stub, so any other Object fails the cast. Unity
		/// also accepts a component and clones its whole GameObject.
		/// </summary>
		public static Object Instantiate(Object original) {
			GameObject o = (GameObject)original;
			return Instantiate(o, o.transform.position, o.transform.rotation);
		}

		// a deep copy, in the scene; its Awake runs at once
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Scene.Wake();
			return copy;
		}

		// gone at the end of the frame
		public static void Destroy(Object o) {
			// Only GameObjects can be destroyed here, and a component fails the cast. Unity's
			// Destroy also takes a component and removes just that component.
			Scene.dead.Add((GameObject)o);
		}

		public static void DontDestroyOnLoad(Object o) {
			((GameObject)o).kept = true;
		}

		// a destroyed object is equal to null, as the scripts' null checks expect
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept, inScene;

		// made while a level is built it is in the scene, else it is a prefab
		public GameObject(string name) {
			this.name = name;
			// In Unity every new GameObject joins the open scene. Here one made outside a level
			// build stays out of Find and out of the scene's wake-ups.
			inScene = Scene.building;
			Scene.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public static GameObject Find(string name) {
			return Scene.objects.Find(o => o.inScene && o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// This stub runs no Awake for an added behaviour, whereas Unity calls Awake at once when
		/// the object is active.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T) return (T)c;
			}
			return null;
		}

		public void SetActive(bool value) {
			active = value;
			if (value && inScene && !Scene.building) Scene.Wake();
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		internal bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool keptOnLoad {
			get { return kept || (transform.parent != null && transform.parent.gameObject.keptOnLoad); }
		}

		internal GameObject Copy(Transform parent) {
			GameObject copy = (GameObject)MemberwiseClone();
			copy.components = new List<Component>();
			copy.kept = false;
			copy.inScene = true;
			Scene.objects.Add(copy);
			foreach (Component c in components) {
				copy.components.Add(c.Copy(copy));
			}
			copy.transform = copy.GetComponent<Transform>();
			if (parent != null) {
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}

		// a message by name to every active behaviour that has the method, private ones included
		internal void SendMessage(string method, object argument = null) {
			foreach (Component c in components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.enabled && activeInHierarchy) b.Call(method, argument);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component {
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		// the active ones, this object's first
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			AddFrom(transform, found);
			return found.ToArray();
		}

		static void AddFrom<T>(Transform t, List<T> found) where T : Component {
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components) {
				if (c is T) found.Add((T)c);
			}
			foreach (Transform child in t.children) AddFrom(child, found);
		}

		internal virtual Component Copy(GameObject to) {
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = to;
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public void Invoke(string methodName, float time) {
			Scene.invokes.Add(new Scene.Invocation { behaviour = this, method = methodName, time = Time.time + time });
		}

		internal void Call(string method, object argument = null) {
			(Type, string) key = (GetType(), method);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				m = methods[key] = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (m != null) m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { argument });
		}

		internal override Component Copy(GameObject to) {
			MonoBehaviour copy = (MonoBehaviour)base.Copy(to);
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	// plain: a child's world position is its parent's plus its local one; rotations are about z and add up
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		internal Transform parentTransform;

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : Quaternion.Euler(0, 0, parent.rotation.z + localRotation.z); }
			set { localRotation = parent == null ? value : Quaternion.Euler(0, 0, value.z - parent.rotation.z); }
		}

		// keeps the world position and rotation
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 right {
			get {
				float a = rotation.z / Mathf.Rad2Deg;
				return new Vector3((float)Math.Cos(a), (float)Math.Sin(a), 0);
			}
		}

		public Transform FindChild(string name) {
			return children.Find(t => t.gameObject.name == name);
		}

		/// <summary>
		/// Only the z angle turns here and x and y are ignored, while Unity rotates about all three
		/// axes.
		/// </summary>
		public void Rotate(float x, float y, float z) {
			localRotation = Quaternion.Euler(0, 0, localRotation.z + z);
		}

		internal override Component Copy(GameObject to) {
			Transform copy = (Transform)base.Copy(to);
			copy.children = new List<Transform>();
			copy.parentTransform = null;
			return copy;
		}
	}

	public class HideInInspector : Attribute {
	}
}
