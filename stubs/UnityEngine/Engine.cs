// Stand-in for the Unity engine (not Unity itself): the player loop that Unity runs. The host (example/)
// registers a builder for each scene, starts the first one and runs frames; the scripts only see the
// Unity members below (Application, Time, Debug, WaitForSeconds).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// The host's side of the stand-in: scene builders, the start of the player and its frames.
	/// </summary>
	public static class Engine {
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static string sceneName { get; private set; }

		internal static readonly List<GameObject> scene = new List<GameObject> ();
		internal static bool building;
		static string nextScene;
		static HashSet<(int, int)> touching = new HashSet<(int, int)> ();
		static readonly List<Pending> pending = new List<Pending> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		class Pending {
			public float at;
			public MonoBehaviour owner;
			public GameObject doomed;
			public IEnumerator routine;
			public Action action;
		}

		/// <summary>
		/// A fresh player: every object goes, the kept ones too, and the first scene is built.
		/// </summary>
		public static void Start (string name) {
			foreach (GameObject obj in scene.ToArray ()) {
				Kill (obj);
			}
			pending.Clear ();
			touching.Clear ();
			nextScene = null;
			Build (name);
		}

		/// <summary>
		/// Keeps an object the host made out of the scene, as a prefab: only its copies take part.
		/// </summary>
		public static void Prefab (GameObject obj) {
			obj.inScene = false;
			scene.Remove (obj);
			foreach (Transform child in obj.transform) {
				Prefab (child.gameObject);
			}
		}

		/// <summary>
		/// One frame: Start for new components, triggers, Update, due coroutines and Invokes, a pending
		/// scene load, then due destroys.
		/// </summary>
		public static void Frame () {
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour behaviour in Live ()) {
				if (!behaviour.started && Alive (behaviour)) {
					behaviour.started = true;
					Call (behaviour, "Start");
				}
			}
			Triggers ();
			foreach (MonoBehaviour behaviour in Live ()) {
				if (behaviour.started && Alive (behaviour)) {
					Call (behaviour, "Update");
				}
			}
			foreach (Pending due in pending.FindAll (p => p.routine != null || p.action != null)) {
				if (Time.time + 0.0001f >= due.at) {
					pending.Remove (due);
					if (due.owner) {
						if (due.action != null) {
							due.action ();
						} else {
							Step (due.owner, due.routine);
						}
					}
				}
			}
			if (nextScene != null) {
				foreach (GameObject obj in scene.ToArray ()) {
					if (!Root (obj).persistent) {
						Kill (obj);
					}
				}
				Build (nextScene);
			}
			foreach (Pending due in pending.FindAll (p => p.doomed != null)) {
				if (Time.time + 0.0001f >= due.at) {
					pending.Remove (due);
					Kill (due.doomed);
				}
			}
		}

		/// <summary>
		/// Awake waits until the builder has made every object and set every field, as a scene load does.
		/// </summary>
		static void Build (string name) {
			nextScene = null;
			sceneName = name;
			building = true;
			scenes[name] ();
			building = false;
			foreach (GameObject obj in scene.ToArray ()) {
				foreach (Component component in obj.components.ToArray ()) {
					if (!component.awoken && obj.activeInHierarchy) {
						Enable (component);
					}
				}
			}
		}

		internal static void LoadLater (string name) {
			nextScene = name;
		}

		static GameObject Root (GameObject obj) {
			return obj.transform.parent == null ? obj : Root (obj.transform.parent.gameObject);
		}

		static bool Alive (Component component) {
			return component.enabled && component.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> Live () {
			List<MonoBehaviour> live = new List<MonoBehaviour> ();
			foreach (GameObject obj in scene) {
				if (obj.activeInHierarchy) {
					foreach (Component component in obj.components) {
						if (component is MonoBehaviour && component.awoken && component.enabled) {
							live.Add ((MonoBehaviour)component);
						}
					}
				}
			}
			return live;
		}

		internal static void Enable (Component component) {
			if (!component.awoken) {
				component.awoken = true;
				Call (component, "Awake");
			}
			Call (component, "OnEnable");
		}

		internal static void Wake (GameObject obj) {
			if (building || !obj.activeInHierarchy) {
				return;
			}
			foreach (Component component in obj.components.ToArray ()) {
				Enable (component);
			}
			foreach (Transform child in obj.transform) {
				if (child.gameObject.activeSelf) {
					Wake (child.gameObject);
				}
			}
		}

		/// <summary>
		/// Sends a message to the awake components of an active object and of its active children.
		/// </summary>
		internal static void Broadcast (GameObject obj, string methodName) {
			if (!obj.activeInHierarchy) {
				return;
			}
			foreach (Component component in obj.components.ToArray ()) {
				if (component.awoken) {
					Call (component, methodName);
				}
			}
			foreach (Transform child in obj.transform) {
				Broadcast (child.gameObject, methodName);
			}
		}

		static void Kill (GameObject obj) {
			if (obj.destroyed) {
				return;
			}
			foreach (Transform child in obj.transform) {
				Kill (child.gameObject);
			}
			bool wasActive = obj.activeInHierarchy;
			foreach (Component component in obj.components.ToArray ()) {
				if (component.awoken) {
					if (wasActive && component.enabled) {
						Call (component, "OnDisable");
					}
					Call (component, "OnDestroy");
				}
				component.destroyed = true;
			}
			obj.destroyed = true;
			scene.Remove (obj);
		}

		internal static void DestroyLater (GameObject obj, float seconds) {
			pending.Add (new Pending { at = Time.time + seconds, doomed = obj });
		}

		internal static void Later (MonoBehaviour owner, float seconds, Action action) {
			pending.Add (new Pending { at = Time.time + seconds, owner = owner, action = action });
		}

		internal static void Step (MonoBehaviour owner, IEnumerator routine) {
			bool more;
			try {
				more = routine.MoveNext ();
			} catch (Exception e) {
				Debug.Log (e);
				return;
			}
			if (more) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				float seconds = wait != null ? wait.seconds : Time.deltaTime;
				pending.Add (new Pending { at = Time.time + seconds, owner = owner, routine = routine });
			}
		}

		/// <summary>
		/// Each active object with an enabled box collider against the others: when two boxes begin to
		/// overlap in x and y, each object is sent OnTriggerEnter with the other's collider.
		/// </summary>
		static void Triggers () {
			List<BoxCollider> boxes = new List<BoxCollider> ();
			foreach (GameObject obj in scene) {
				BoxCollider box = obj.GetComponent<BoxCollider> ();
				if (box != null && box.enabled && obj.activeInHierarchy) {
					boxes.Add (box);
				}
			}
			Vector3[] at = boxes.ConvertAll (box => box.transform.position).ToArray ();
			HashSet<(int, int)> now = new HashSet<(int, int)> ();
			List<(BoxCollider, BoxCollider)> begun = new List<(BoxCollider, BoxCollider)> ();
			for (int a = 0; a < boxes.Count; a++) {
				for (int b = a + 1; b < boxes.Count; b++) {
					if (Math.Abs (at[a].x - at[b].x) * 2 < boxes[a].size.x + boxes[b].size.x
						&& Math.Abs (at[a].y - at[b].y) * 2 < boxes[a].size.y + boxes[b].size.y) {
						(int, int) pair = (boxes[a].id, boxes[b].id);
						now.Add (pair);
						if (!touching.Contains (pair)) {
							begun.Add ((boxes[a], boxes[b]));
						}
					}
				}
			}
			touching = now;
			foreach ((BoxCollider first, BoxCollider second) in begun) {
				Send (first.gameObject, "OnTriggerEnter", second);
				Send (second.gameObject, "OnTriggerEnter", first);
			}
		}

		internal static void Send (GameObject obj, string methodName, params object[] args) {
			foreach (Component component in obj.components.ToArray ()) {
				if (!obj.destroyed) {
					Call (component, methodName, args);
				}
			}
		}

		/// <summary>
		/// Calls a script's message method by name, whatever its access; an exception is logged and
		/// play goes on, as in Unity.
		/// </summary>
		internal static void Call (Component component, string methodName, params object[] args) {
			(Type, string) key = (component.GetType (), methodName);
			MethodInfo method;
			if (!methods.TryGetValue (key, out method)) {
				method = key.Item1.GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[key] = method;
			}
			if (method == null || !(component is MonoBehaviour) || method.GetParameters ().Length != args.Length) {
				return;
			}
			try {
				method.Invoke (component, args);
			} catch (TargetInvocationException e) {
				Debug.Log (e.InnerException);
			}
		}
	}

	public static class Application {
		/// <summary>
		/// Takes effect at the end of the frame: every object not kept by DontDestroyOnLoad goes, and the
		/// scene's builder runs.
		/// </summary>
		public static void LoadLevel (string name) {
			Engine.LoadLater (name);
		}
	}

	public static class Time {
		public static float deltaTime {
			get { return 0.02f; }
		}

		public static float time { get; internal set; }
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}
