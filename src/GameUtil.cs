using UnityEngine;
using System.Collections;

/// <summary>
/// Dialogs, toasts and the map cell of a tile named "map i j".
/// </summary>
public class GameUtil {
	static GameUtil instance;

	public static GameUtil Instance () {
		if (instance == null) {
			instance = new GameUtil ();
		}
		return instance;
	}

	public void ShowDialog (GameObject dialog) {
		dialog.SetActive (true);
	}

	/// <summary>
	/// Started as a coroutine: the dialog closes after a short delay.
	/// </summary>
	public IEnumerator HideDialog (GameObject dialog) {
		yield return new WaitForSeconds (0.3f);
		dialog.SetActive (false);
	}

	/// <summary>
	/// The phone's toast; here the message is printed.
	/// </summary>
	public void ShowToast (string message) {
		Debug.Log ("toast: " + message);
	}

	public int getI (GameObject cell) {
		return int.Parse (cell.name.Split (' ') [1]);
	}

	public int getJ (GameObject cell) {
		return int.Parse (cell.name.Split (' ') [2]);
	}
}
