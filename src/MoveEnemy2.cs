using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An enemy: roams the maze from cell centre to cell centre, taking at each centre a random open way that
/// does not turn straight back unless nothing else is open. A power dot frightens it for a few seconds.
/// </summary>
public class MoveEnemy2 : MonoBehaviour {
	const float FEAR_SECONDS = 6f;
	// Steps up, down, left, right: k ^ 1 is the way back from step k.
	static readonly int[] stepI = { -1, 1, 0, 0 };
	static readonly int[] stepJ = { 0, 0, -1, 1 };
	/// <summary>
	/// When the fear of the last power dot ends; until then the enemies' loop is the fear clip of the
	/// scene's SoundGameScreen held in fearLoop.
	/// </summary>
	static float fearEnd;
	static SoundGameScreen fearLoop;

	/// <summary>
	/// 1 to 4, from the map codes 101 to 104.
	/// </summary>
	public int typeEnemy;
	public float speed;
	/// <summary>
	/// Grid row and column of the cell the enemy last entered, set from Background triggers.
	/// </summary>
	public int curI;
	public int curJ;
	public bool fearPacMan;

	GameObject target;
	int lastStep = -1;

	void Update () {
		if (Time.time >= fearEnd) {
			fearPacMan = false;
			if (fearLoop == SoundGameScreen.Instance) {
				fearLoop = null;
				SoundGameScreen.Instance.PlayClipEnemyMove ();
			}
		}
		if (GameContext.gameOver || GameContext.gameWin || GameContext.isShowDialog || GameContext.isPause || GameContext.playerDie) {
			return;
		}
		if (!target) {
			target = NextCell ();
			if (!target) {
				return;
			}
		}
		transform.position = Vector3.MoveTowards (transform.position, target.transform.position, speed * Time.deltaTime);
		if (transform.position == target.transform.position) {
			target = null;
		}
	}

	GameObject NextCell () {
		List<int> open = new List<int> ();
		for (int k = 0; k < 4; k++) {
			if (k != (lastStep ^ 1) && Walkable (GameContext.mapLevel [GameContext.curLevelMap, curI + stepI [k], curJ + stepJ [k]])) {
				open.Add (k);
			}
		}
		if (open.Count == 0 && lastStep >= 0) {
			open.Add (lastStep ^ 1);
		}
		if (open.Count == 0) {
			return null;
		}
		lastStep = open [Random.Range (0, open.Count)];
		return GameObject.Find ("map " + (curI + stepI [lastStep]) + " " + (curJ + stepJ [lastStep]));
	}

	/// <summary>
	/// The cells PlayerControler.CheckValue lets the player enter.
	/// </summary>
	static bool Walkable (int value) {
		return value == 0 || value == 7 || value == 6 || (value >= 100 && value <= 104);
	}

	/// <summary>
	/// A power dot: frightened for FEAR_SECONDS from now, a second dot starting the time again.
	/// </summary>
	public void Fear () {
		fearPacMan = true;
		fearEnd = Time.time + FEAR_SECONDS;
		if (fearLoop != SoundGameScreen.Instance) {
			fearLoop = SoundGameScreen.Instance;
			SoundGameScreen.Instance.PlayClipEnemyFearPacman ();
		}
	}

	void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "Background") {
			curI = GameUtil.Instance ().getI (other.gameObject);
			curJ = GameUtil.Instance ().getJ (other.gameObject);
		}
	}
}
