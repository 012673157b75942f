/*
 * Reads text commands from standard input and turns each one into engine frames, a key press, a
 * touch drag, a reflected method call or a printout of the game's state. Main boots once: the
 * builders Level and Game are registered with Engine, which runs one when its scene loads, and
 * then every input line goes to Run. The builders make objects with Make, fill the fields a scene
 * would hold, and pass the player, enemies, particle and eyes to Engine.Prefab so that only their
 * copies take part. The hidden map is shared by Inactive and ShowObject, and each builder empties
 * it first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the Unity player's part: builds the objects that the scenes "Level" and "Game" would hold, wires
/// their inspector fields, loads "Level" and runs frames from the commands read on standard input.
/// </summary>
public static class Program {
	static readonly string[] prefKeys = { "StateMusic", "StateSound", "StateLevel", "MoveMode", "MaxLevelEaseUnlock", "MaxLevelNormaUnlock", "MaxLevelHardUnlock" };
	/// <summary>
	/// Unit directions that Drag scales into per-frame moves; each swipe moves 25 units a frame.
	/// </summary>
	static readonly Dictionary<string, Vector2> ways = new Dictionary<string, Vector2> {
		{ "up", new Vector2 (0, 1) }, { "down", new Vector2 (0, -1) }, { "left", new Vector2 (-1, 0) }, { "right", new Vector2 (1, 0) }
	};
	static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode> {
		{ "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }
	};
	// Objects built inactive, which GameObject.Find can't see.
	static readonly Dictionary<string, GameObject> hidden = new Dictionary<string, GameObject> ();

	public static void Main () {
		Boot ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Run (line);
		}
	}

	/// <summary>
	/// The player starts: the scenes are registered, "Level" is loaded and its first frame runs.
	/// </summary>
	public static void Boot () {
		Engine.scenes ["Level"] = Level;
		Engine.scenes ["Game"] = Game;
		Engine.Start ("Level");
		Engine.Frame ();
	}

	public static void Run (string line) {
		string[] word = line.Trim ().Split (' ');
		if (word [0] == "wait") {
			// Seconds become whole frames of Time.deltaTime: "wait 1" at 0.02 runs 50 frames, and
			// zero or a negative value runs none.
			for (int n = (int)Math.Round (float.Parse (word [1], CultureInfo.InvariantCulture) / Time.deltaTime); n > 0; n--) {
				Engine.Frame ();
			}
		} else if (word [0] == "key") {
			// The key is held for exactly one frame and then released, so the next frame sees no
			// key down.
			Input.keys.Add (keys [word [1]]);
			Engine.Frame ();
			Input.keys.Clear ();
		} else if (word [0] == "swipe") {
			// Starts at (240, 400) and moves 25 a frame for 4 frames, so "swipe right" ends at
			// (340, 400) after six frames in all.
			Drag (240, 400, ways [word [1]].x * 25, ways [word [1]].y * 25, 4);
		} else if (word [0] == "joy") {
			// The angle is in degrees from up, clockwise: sin gives x and cos gives y. This
			// matches MovingJoystick.Axis2Angle, so "joy 90" moves the stick 50 to the right.
			double angle = double.Parse (word [1], CultureInfo.InvariantCulture) * Math.PI / 180;
			Drag (80, 80, (float)Math.Sin (angle) * 50, (float)Math.Cos (angle) * 50, 1);
		} else if (word [0] == "click") {
			GameObject target = GameObject.Find (word [1]);
			if (target) {
				// UIToggle answers OnClick; the frame that follows lets the changes it starts take
				// effect.
				target.SendMessage ("OnClick");
			} else {
				Console.WriteLine ("no object " + word [1]);
			}
			Engine.Frame ();
		} else if (word [0] == "call") {
			Call (word [1], word [2]);
			Engine.Frame ();
		} else if (word [0] == "show") {
			if (word.Length > 1) {
				ShowObject (word [1]);
			} else {
				Show ();
			}
		} else if (word [0] != "") {
			Console.WriteLine ("unknown command: " + line);
		}
	}

	/// <summary>
	/// A touch that begins at (x, y), moves (dx, dy) a frame for the given number of frames, and ends.
	/// </summary>
	static void Drag (float x, float y, float dx, float dy, int steps) {
		// Runs steps + 2 frames: Began at the start, a Moved frame for each step, then Ended.
		// Ended stays at the last point because moved is capped at steps.
		for (int step = 0; step <= steps + 1; step++) {
			Touch touch = new Touch ();
			touch.phase = step == 0 ? TouchPhase.Began : step <= steps ? TouchPhase.Moved : TouchPhase.Ended;
			int moved = Math.Min (step, steps);
			touch.position = new Vector2 (x + dx * moved, y + dy * moved);
			Input.touches = new Touch[] { touch };
			Engine.Frame ();
		}
		// Cleared so that later frames see no touch still held.
		Input.touches = new Touch[0];
	}

	/// <summary>
	/// A tap on a button wired to a public method of the scene's component of that type.
	/// </summary>
	static void Call (string typeName, string methodName) {
		// Only the first component whose type name matches is called; the loop returns after it.
		foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour> ()) {
			if (behaviour.GetType ().Name == typeName) {
				try {
					// GetMethod without binding flags finds public methods only.
					behaviour.GetType ().GetMethod (methodName).Invoke (behaviour, null);
				} catch (TargetInvocationException e) {
					// The script's own exception is printed and the host goes on, as Engine.Call
					// does for message methods.
					Console.WriteLine (e.InnerException);
				}
				return;
			}
		}
		Console.WriteLine ("no " + typeName + " in the scene");
	}

	static void Show () {
		Console.WriteLine ("scene " + Engine.sceneName);
		// Level has no PlayerControler, so this line appears only in Game.
		PlayerControler player = (PlayerControler)Object.FindObjectOfType (typeof(PlayerControler));
		if (player) {
			Console.WriteLine ("player cell " + player.curI + " " + player.curJ + " at " + player.transform.position);
		}
		foreach (MoveEnemy2 enemy in Object.FindObjectsOfType<MoveEnemy2> ()) {
			Console.WriteLine ("enemy " + enemy.typeEnemy + " cell " + enemy.curI + " " + enemy.curJ + (enemy.fearPacMan ? " frightened" : ""));
		}
		foreach (MoveEnemyDie eyes in Object.FindObjectsOfType<MoveEnemyDie> ()) {
			Console.WriteLine ("eyes of enemy " + eyes.typeEnemy + " at " + eyes.transform.position);
		}
		GameScreen screen = (GameScreen)Object.FindObjectOfType (typeof(GameScreen));
		if (screen) {
			string hearts = "";
			foreach (GameObject heart in new GameObject[] { screen.hearth1, screen.hearth2, screen.hearth3 }) {
				// Lists only the hearts still active, by name.
				hearts += heart.activeSelf ? " " + heart.name : "";
			}
			Console.WriteLine ("lives " + GameContext.NUMBER_LIVES_PLAYER + ", hearts:" + hearts);
			Console.WriteLine ("dots left " + GameContext.NUMBER_DOT + ", time " + screen.textTime.text);
		}
		GameManager manager = (GameManager)Object.FindObjectOfType (typeof(GameManager));
		if (manager) {
			string open = "";
			foreach (GameObject dialog in new GameObject[] { manager.dialogGameWin, manager.dialogGameOver, manager.dialogPause, manager.dialogInviteFB }) {
				open += dialog.activeSelf ? " " + dialog.name : "";
			}
			Console.WriteLine ("dialogs open:" + open);
			Console.WriteLine ("sprites: " + manager.spriteSound.spriteName + ", " + manager.spriteMusic.spriteName);
		}
		string prefs = "";
		foreach (string key in prefKeys) {
			prefs += " " + key + "=" + PlayerPrefs.GetInt (key);
		}
		Console.WriteLine ("prefs:" + prefs);
	}

	static void ShowObject (string name) {
		GameObject obj = GameObject.Find (name);
		// Inactive objects are looked up in hidden when Find misses them.
		if (!obj && hidden.ContainsKey (name)) {
			obj = hidden [name];
		}
		if (!obj) {
			Console.WriteLine ("no object " + name);
			return;
		}
		Console.WriteLine (name + (obj.activeSelf ? " active" : " inactive") + ", position " + obj.transform.position
			+ ", rotation " + obj.transform.rotation + ", scale " + obj.transform.localScale);
	}

	/// <summary>
	/// z is always 0; Engine's triggers compare x and y only.
	/// </summary>
	static GameObject Make (string name, float x = 0, float y = 0) {
		GameObject obj = new GameObject (name);
		obj.transform.position = new Vector3 (x, y, 0);
		return obj;
	}

	static GameObject Inactive (string name) {
		GameObject obj = Make (name);
		obj.SetActive (false);
		// A later object with the same name replaces the earlier entry.
		hidden [name] = obj;
		return obj;
	}

	static AudioClip Clip (string name, float length) {
		AudioClip clip = new AudioClip ();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	/// <summary>
	/// startsActive takes effect in UIToggle.Start, which runs the onChange callback once. Group 0
	/// toggles flip on their own, and toggles sharing another group act as radio buttons.
	/// </summary>
	static UIToggle Toggle (string name, bool startsActive, int group, Action onChange) {
		UIToggle toggle = Make (name).AddComponent<UIToggle> ();
		toggle.startsActive = startsActive;
		toggle.group = group;
		toggle.onChange.Add (onChange);
		return toggle;
	}

	/// <summary>
	/// The menu: music, settings with their toggles and the control chooser, a button a level, the ad
	/// bridge, and the background helpers.
	/// </summary>
	public static void Level () {
		// The last scene's objects are gone by now, so their entries would point at destroyed
		// objects.
		hidden.Clear ();
		GameObject music = Make ("BackgroundMusic");
		music.AddComponent<AudioSource> ().clip = Clip ("menu music", 30);
		music.AddComponent<BackgroundMusic> ();
		Setting setting = Make ("Setting").AddComponent<Setting> ();
		setting.toggleMusic = Toggle ("toggleMusic", true, 0, setting.OnChangeValueToggleMusic);
		setting.toggleSound = Toggle ("toggleSound", true, 0, setting.OnChangeValueToggleSound);
		setting.toggleLevel = new UIToggle[] {
			Toggle ("toggleEasy", true, 1, setting.OnChangeValueToggleLevel),
			Toggle ("toggleNormal", false, 1, setting.OnChangeValueToggleLevel),
			Toggle ("toggleHard", false, 1, setting.OnChangeValueToggleLevel)
		};
		setting.scrollBar = Make ("scrollBar").AddComponent<UIScrollBar> ();
		// Children sit at local x 0, 2 and 4 under a view centred at (0, -3); getControl sits at
		// that same centre.
		GameObject view = Make ("scrollView", 0, -3);
		string[] controls = { "Control_joystick", "Control_swipe", "Control_button" };
		for (int k = 0; k < controls.Length; k++) {
			GameObject item = Make (controls [k]);
			item.transform.SetParent (view.transform);
			item.transform.localPosition = new Vector3 (2 * k, 0, 0);
			item.AddComponent<BoxCollider> ();
		}
		setting.scrollView = view.AddComponent<UIScrollView> ();
		setting.scrollView.horizontalScrollBar = setting.scrollBar;
		setting.center = view.AddComponent<UICenterOnChild> ();
		setting.getControl = Make ("getControl", 0, -3);
		BoxCollider selector = setting.getControl.AddComponent<BoxCollider> ();
		selector.size = new Vector3 (0.5f, 0.5f, 1);
		// Starts disabled, so it takes no part in triggers until something enables it.
		selector.enabled = false;
		setting.getControl.AddComponent<SetTypeControlPlayer> ();
		// One SetLevel button for each map in mapLevel: with two maps, Level1 and Level2.
		for (int level = 1; level <= GameContext.mapLevel.GetLength (0); level++) {
			Make ("Level" + level).AddComponent<SetLevel> ().level = level;
		}
		// The Windows Phone side of the ad bridge.
		Make ("AdmobWP").AddComponent<AdmobWP> ().Interstitial += enable => Console.WriteLine ("AdmobWP: Interstitial " + enable);
		GameObject background = Make ("background");
		Sprite blank = new Sprite ();
		blank.bounds.size = new Vector3 (4, 8, 0);
		background.AddComponent<SpriteRenderer> ().sprite = blank;
		background.AddComponent<ScaleBG> ();
		Make ("Main Camera").AddComponent<Camera> ();
		Make ("title", 2, 4).AddComponent<Scale> ();
		Make ("sun", -2, 4).AddComponent<Rotate> ();
	}

	/// <summary>
	/// The maze of GameContext.curLevelMap: a tile a cell, a dot on each 0 and a power dot on each 7, and
	/// the round's objects with their prefabs.
	/// </summary>
	public static void Game () {
		hidden.Clear ();
		// NextLevel on the last map asks for a map that isn't there: the maze stays empty and the
		// scripts that read the map log their error, as in Unity.
		int rows = GameContext.curLevelMap < GameContext.mapLevel.GetLength (0) ? GameContext.maxI : 0;
		for (int i = 0; i < rows; i++) {
			for (int j = 0; j < GameContext.maxJ; j++) {
				// A cell at row i and column j sits at (j, -i), so row 0 is at the top.
				// GameUtil.getI and getJ parse the name, and MoveEnemy2.NextCell finds cells by
				// it. MoveEnemy2 reads the Background tag to track its cell.
				GameObject cell = Make ("map " + i + " " + j, j, -i);
				cell.tag = "Background";
				cell.AddComponent<BoxCollider> ();
				int code = GameContext.mapLevel [GameContext.curLevelMap, i, j];
				// Code 7 gives typeDot 2 and code 0 gives typeDot 1. On the first map, cell 1 1 is
				// 7, so "dot 1 1" is a power dot at (1, -1).
				if (code == 0 || code == 7) {
					GameObject dot = Make ("dot " + i + " " + j, j, -i);
					dot.tag = "Dot";
					dot.AddComponent<PacDot> ().typeDot = code == 7 ? 2 : 1;
					dot.AddComponent<BoxCollider> ().size = new Vector3 (0.2f, 0.2f, 1);
				}
			}
		}
		GameScreen screen = Make ("GameScreen").AddComponent<GameScreen> ();
		// Player and Enemy return objects already taken out of the scene, so no player or enemy
		// takes part until copies of them are made.
		screen.PacMan = Player ();
		// Types 1 to 4 match the enemy start codes 101 to 104.
		screen.Enemy_tim = Enemy ("Enemy_tim", 1);
		screen.Enemy_do = Enemy ("Enemy_do", 2);
		screen.Enemy_vang = Enemy ("Enemy_vang", 3);
		screen.Enemy_xanh = Enemy ("Enemy_xanh", 4);
		screen.EnemyDie = Make ("EnemyDie");
		// The eyes are a prefab too; once made, each copy moves at 4 units a second toward its
		// target.
		screen.EnemyDie.AddComponent<MoveEnemyDie> ().speed = 4;
		Engine.Prefab (screen.EnemyDie);
		screen.hearth1 = Make ("hearth1");
		screen.hearth2 = Make ("hearth2");
		screen.hearth3 = Make ("hearth3");
		// Made inactive and kept in hidden, so only ShowObject can reach them by name.
		screen.arrow = Inactive ("arrow");
		screen.buttonControl = Inactive ("buttonControl");
		screen.joystick = Inactive ("joystick");
		screen.joystick.AddComponent<EasyJoystick> ();
		screen.textTime = Make ("textTime").AddComponent<UILabel> ();

		GameObject managerObject = Make ("GameManager");
		managerObject.AddComponent<AudioSource> ().clip = Clip ("game start", 4);
		GameManager manager = managerObject.AddComponent<GameManager> ();
		manager.dialogGameWin = Inactive ("dialogGameWin");
		manager.dialogGameOver = Inactive ("dialogGameOver");
		manager.dialogPause = Inactive ("dialogPause");
		manager.dialogInviteFB = Inactive ("dialogInviteFB");
		manager.fade = Inactive ("fade");
		manager.enemyMove = Clip ("enemyMove", 30);
		manager.clipWin = Clip ("clipWin", 2);
		manager.clipLose = Clip ("clipLose", 2);
		manager.spriteSound = Make ("spriteSound").AddComponent<UISprite> ();
		manager.spriteMusic = Make ("spriteMusic").AddComponent<UISprite> ();

		GameObject loops = Make ("SoundGameScreen");
		SoundGameScreen sound = loops.AddComponent<SoundGameScreen> ();
		// Two AudioSources share one object, and each field holds its own source.
		sound.clipEnemyMove = loops.AddComponent<AudioSource> ();
		sound.clipEnemyMove.clip = Clip ("clipEnemyMove", 1);
		sound.clipEnemyFearPacman = loops.AddComponent<AudioSource> ();
		sound.clipEnemyFearPacman.clip = Clip ("clipEnemyFearPacman", 1);
	}

	static GameObject Player () {
		GameObject pacMan = Make ("PacMan");
		PlayerControler control = pacMan.AddComponent<PlayerControler> ();
		control.speedPlayer = 3;
		control.eatDotExtraClip = Clip ("eatDotExtraClip", 0.5f);
		control.eatDotEnemyClip = Clip ("eatDotEnemyClip", 0.5f);
		control.pacmanDie = Clip ("pacmanDie", 1.5f);
		pacMan.AddComponent<BoxCollider> ().size = new Vector3 (0.5f, 0.5f, 1);
		pacMan.AddComponent<Animator> ();
		// The particle is not a child of PacMan, so it is made a prefab on its own. Engine.Prefab
		// recurses into children, so spark goes out with it.
		control.particle = Make ("particle");
		control.particle.AddComponent<SetLayerParticle> ();
		GameObject spark = Make ("spark");
		spark.transform.SetParent (control.particle.transform);
		spark.AddComponent<Renderer> ();
		Engine.Prefab (control.particle);
		Engine.Prefab (pacMan);
		return pacMan;
	}

	static GameObject Enemy (string name, int type) {
		GameObject enemy = Make (name);
		enemy.tag = "Enemy";
		MoveEnemy2 move = enemy.AddComponent<MoveEnemy2> ();
		move.typeEnemy = type;
		// Enemies move at 2 units a second, slower than the player's 3.
		move.speed = 2;
		enemy.AddComponent<BoxCollider> ().size = new Vector3 (0.5f, 0.5f, 1);
		Engine.Prefab (enemy);
		return enemy;
	}
}
