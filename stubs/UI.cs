// Stand-in for the UI widget package the scenes use (labels, sprites, toggles, a scroll bar and a scroll
// view that centres on a child): only the members that the game's scripts and the example host call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UISprite : MonoBehaviour {
	public string spriteName;
}

public class UIToggle : MonoBehaviour {
	/// <summary>
	/// The toggle whose onChange callbacks are running.
	/// </summary>
	public static UIToggle current;
	public bool startsActive;
	public bool value;
	/// <summary>
	/// Toggles of one group other than 0 act as radio buttons.
	/// </summary>
	public int group;
	public List<Action> onChange = new List<Action> ();

	void Start () {
		Set (startsActive);
	}

	void OnClick () {
		if (!value || group == 0) {
			Set (!value);
		}
	}

	void Set (bool state) {
		value = state;
		UIToggle previous = current;
		current = this;
		foreach (Action callback in onChange) {
			callback ();
		}
		current = previous;
		if (state && group != 0) {
			foreach (UIToggle other in FindObjectsOfType<UIToggle> ()) {
				if (other != this && other.group == group && other.value) {
					other.Set (false);
				}
			}
		}
	}
}

public class UIScrollBar : MonoBehaviour {
	public float value;
}

/// <summary>
/// Its children are the content; the view's centre is its own position.
/// </summary>
public class UIScrollView : MonoBehaviour {
	public UIScrollBar horizontalScrollBar;

	/// <summary>
	/// Moves the content so that the bar's value brings the matching point between the first child (0)
	/// and the last (1) under the centre.
	/// </summary>
	public void UpdatePosition () {
		List<Transform> items = new List<Transform> ();
		foreach (Transform child in transform) {
			items.Add (child);
		}
		Vector3 first = items[0].position;
		Vector3 spot = first + (items[items.Count - 1].position - first) * horizontalScrollBar.value;
		foreach (Transform child in items) {
			child.position = child.position + (transform.position - spot);
		}
	}
}

/// <summary>
/// Sits on the scroll view: its children are the content.
/// </summary>
public class UICenterOnChild : MonoBehaviour {
	public void Recenter () {
		Transform nearest = null;
		foreach (Transform child in transform) {
			if (nearest == null || Mathf.Abs (child.position.x - transform.position.x) < Mathf.Abs (nearest.position.x - transform.position.x)) {
				nearest = child;
			}
		}
		Vector3 shift = transform.position - nearest.position;
		foreach (Transform child in transform) {
			child.position = child.position + shift;
		}
	}
}
