// Stand-in for the Unity engine (not Unity itself): objects, game objects, components and transforms,
// with only the members that the game's scripts and the example host call. See Engine.cs for the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static implicit operator bool (Object obj) {
			return !ReferenceEquals (obj, null) && !obj.destroyed;
		}

		public static bool operator == (Object a, Object b) {
			if (!a || !b) {
				return !a && !b;
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals (object other) {
			return other is Object && this == (Object)other;
		}

		public override int GetHashCode () {
			return id;
		}

		public override string ToString () {
			return name;
		}

		/// <summary>
		/// Clones a GameObject with its children and components (public fields copied, as a prefab's
		/// inspector values are), then runs Awake and OnEnable on the copy.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = Clone ((GameObject)original, null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake (copy);
			return copy;
		}

		static GameObject Clone (GameObject source, Transform parent) {
			GameObject copy = new GameObject (source.name);
			copy.tag = source.tag;
			copy.active = source.active;
			copy.transform.SetParent (parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components) {
				if (component is Transform) {
					continue;
				}
				Component made = copy.Attach ((Component)Activator.CreateInstance (component.GetType ()));
				foreach (FieldInfo field in component.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
					field.SetValue (made, field.GetValue (component));
				}
			}
			foreach (Transform child in source.transform) {
				Clone (child.gameObject, copy.transform);
			}
			return copy;
		}

		/// <summary>
		/// Takes effect at the end of the frame (or after t seconds): OnDisable and OnDestroy run then.
		/// </summary>
		public static void Destroy (Object obj, float t = 0) {
			Engine.DestroyLater ((GameObject)obj, t);
		}

		public static void DontDestroyOnLoad (Object target) {
			((GameObject)target).persistent = true;
		}

		public static Object FindObjectOfType (Type type) {
			Object[] found = FindObjectsOfType (type);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// The array's element type is the type asked for, so it can be cast to that type's array.
		/// </summary>
		public static Object[] FindObjectsOfType (Type type) {
			List<Object> found = new List<Object> ();
			foreach (GameObject obj in Engine.scene) {
				if (obj.activeInHierarchy) {
					foreach (Component component in obj.components) {
						if (type.IsInstanceOfType (component)) {
							found.Add (component);
						}
					}
				}
			}
			Object[] result = (Object[])Array.CreateInstance (type, found.Count);
			found.CopyTo (result);
			return result;
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return (T[])FindObjectsOfType (typeof(T));
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal bool active = true;
		internal bool persistent;
		internal bool inScene = true;
		internal readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = (Transform)Attach (new Transform ());
			Engine.scene.Add (this);
		}

		public bool activeSelf {
			get { return active; }
		}

		internal bool activeInHierarchy {
			get { return active && inScene && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal Component Attach (Component component) {
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			foreach (Component component in components) {
				if (component is T) {
					return (T)(object)component;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Awake and OnEnable run at once on an active object, except while a scene is being built.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T component = (T)Attach (new T ());
			if (!Engine.building && activeInHierarchy) {
				Engine.Enable (component);
			}
			return component;
		}

		public void SetActive (bool value) {
			if (active == value) {
				return;
			}
			if (!value) {
				Engine.Broadcast (this, "OnDisable");
			}
			active = value;
			if (value) {
				Engine.Wake (this);
			}
		}

		public void SendMessage (string methodName) {
			Engine.Send (this, methodName);
		}

		public static GameObject Find (string name) {
			foreach (GameObject obj in Engine.scene) {
				if (obj.name == name && obj.activeInHierarchy) {
					return obj;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.scene.FindAll (obj => obj.tag == tag && obj.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object {
		public bool enabled = true;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		/// <summary>
		/// Runs to the first yield at once; null resumes next frame, WaitForSeconds after that much game time.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			Engine.Step (this, routine);
		}

		public void Invoke (string methodName, float time) {
			Engine.Later (this, time, () => Engine.Call (this, methodName));
		}

		public static void print (object message) {
			Debug.Log (message);
		}
	}

	public class Transform : Component, IEnumerable {
		readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent { get; private set; }

		/// <summary>
		/// World position: the parent's position plus the local one.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent (Transform newParent) {
			if (parent != null) {
				parent.children.Remove (this);
			}
			parent = newParent;
			if (parent != null) {
				parent.children.Add (this);
			}
		}

		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis (angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public IEnumerator GetEnumerator () {
			return children.ToArray ().GetEnumerator ();
		}
	}
}
