// Stand-in for the Unity engine (not Unity itself): audio, input, screen, camera, rendering, colliders,
// animator and PlayerPrefs, with only the members that the game's scripts and the example host call.
// Nothing is drawn and no sound is heard: each play and pause prints a line naming its clip.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool mute;

		public void Play () {
			Debug.Log ("audio: play " + clip + (mute ? " (muted)" : ""));
		}

		public void Pause () {
			Debug.Log ("audio: pause " + clip);
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			Debug.Log ("audio: play " + clip + " once");
		}
	}

	public enum KeyCode {
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>
	/// The host sets the keys held and the touches of the current frame.
	/// </summary>
	public static class Input {
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static Touch[] touches = new Touch[0];

		public static bool GetKey (KeyCode key) {
			return keys.Contains (key);
		}
	}

	public static class Screen {
		public static int width = 480;
		public static int height = 800;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main {
			get { return (Camera)FindObjectOfType (typeof(Camera)); }
		}
	}

	public class Renderer : Component {
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	/// <summary>
	/// A blank placeholder for art: only its size.
	/// </summary>
	public class Sprite : Object {
		public Bounds bounds;
	}

	public struct Bounds {
		public Vector3 size;
	}

	public class Collider : Component {
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, int> integers = new Dictionary<string, int> ();

		public void SetInteger (string name, int value) {
			integers[name] = value;
		}
	}

	/// <summary>
	/// Kept in a file in the working folder, so settings last between runs.
	/// </summary>
	public static class PlayerPrefs {
		const string FileName = "playerprefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, int> ();
					if (File.Exists (FileName)) {
						foreach (string line in File.ReadAllLines (FileName)) {
							string[] pair = line.Split ('=');
							values[pair[0]] = int.Parse (pair[1]);
						}
					}
				}
				return values;
			}
		}

		public static int GetInt (string key) {
			int value;
			return Values.TryGetValue (key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			Values[key] = value;
			Save ();
		}

		public static void DeleteAll () {
			Values.Clear ();
			Save ();
		}

		static void Save () {
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, int> pair in values) {
				lines.Add (pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines (FileName, lines);
		}
	}
}

namespace UnityEngine.UI {
	// BackgroundMusic imports this namespace and uses nothing from it; this only makes it exist.
	internal static class Namespace {
	}
}
