using UnityEngine;

/// <summary>
/// The game's sound effects, silent while the saved StateSound is 1 (off).
/// </summary>
public class SoundManager {
	static bool soundOn = true;

	/// <summary>
	/// Takes the saved StateSound: 1 off, 0 (never saved) and 2 on.
	/// </summary>
	public static void SoundConfig () {
		soundOn = PlayerPrefs.GetInt ("StateSound") != 1;
	}

	public static void PlaySound (AudioClip clip) {
		if (soundOn) {
			AudioSource.PlayClipAtPoint (clip, Vector3.zero);
		}
	}
}
