/*
 * Runs the game end to end through the example host. Each test boots a fresh menu and drives it
 * with text commands: clicks, keys, swipes, joystick angles, method calls and timed waits. It then
 * checks the printed console lines, the saved PlayerPrefs and the static GameContext. Output is
 * captured around each batch of commands, so asserts on audio, toast, push and ad lines read only
 * what that batch printed. Freeze zeroes enemy speeds so that only the test decides when an enemy
 * meets the player, which TouchEnemy does by moving one onto the player and waiting.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The game's state is static (GameContext, PlayerPrefs, the engine's scene): one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh player with no saved preferences and plays it with the example's commands,
/// in the scenes the example builds.
/// </summary>
public class GameTests {
	/// <summary>
	/// PlayerPrefs are cleared before booting because the stub keeps them in playerprefs.txt in the
	/// working folder. Without this, settings from an earlier test or run would reach the next
	/// menu, and Boot builds that menu from whatever is saved.
	/// </summary>
	public GameTests () {
		PlayerPrefs.DeleteAll ();
		Program.Boot ();
	}

	/// <summary>
	/// Swaps Console.Out for a StringWriter while the action runs and restores it in finally, so a
	/// failing command still gives the console back. It returns everything printed meanwhile,
	/// including the stubs' audio lines.
	/// </summary>
	static string Capture (Action action) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	/// <summary>
	/// Runs the commands through Program.Run in order and returns their combined output.
	/// </summary>
	static string Play (params string[] commands) {
		return Capture (() => Array.ForEach (commands, Program.Run));
	}

	/// <summary>
	/// FindObjectOfType gives the first matching component on an active object in scene order, or
	/// null when none is active. So the properties below give null once their object is gone or
	/// hidden.
	/// </summary>
	static T Find<T> () where T : Object {
		return (T)Object.FindObjectOfType (typeof(T));
	}

	/// <summary>
	/// A fresh array on each read: eating an enemy changes its length, so tests read it again after
	/// each Play rather than keeping it.
	/// </summary>
	static MoveEnemy2[] Enemies {
		get { return Object.FindObjectsOfType<MoveEnemy2> (); }
	}

	static PlayerControler Player {
		get { return Find<PlayerControler> (); }
	}

	static GameManager Manager {
		get { return Find<GameManager> (); }
	}

	/// <summary>
	/// Reads the map code at row i, column j of the current level's map. At a round's start the
	/// tests expect 100 on the player's cell and 100 plus typeEnemy on each enemy's home cell.
	/// </summary>
	static int Code (int i, int j) {
		return GameContext.mapLevel [GameContext.curLevelMap, i, j];
	}

	/// <summary>
	/// Counts the cells of the given map coded 0 or 7 over the full maxI by maxJ grid; tests
	/// compare NUMBER_DOT with it. The argument is the map index, so menu level 2 is map 1, as
	/// StartLevel(2) giving curLevelMap 1 shows.
	/// </summary>
	static int Dots (int level) {
		int[,,] map = GameContext.mapLevel;
		return Enumerable.Range (0, GameContext.maxI).Sum (i => Enumerable.Range (0, GameContext.maxJ).Count (j => map [level, i, j] == 0 || map [level, i, j] == 7));
	}

	/// <summary>
	/// Clicks the level's button, then waits a tenth of a second so the Game scene can load and the
	/// round begin before the test looks.
	/// </summary>
	static string StartLevel (int level) {
		return Play ("click Level" + level, "wait 0.1");
	}

	/// <summary>
	/// Stops the enemies, and those that will spawn, so that only the test moves them.
	/// </summary>
	static void Freeze () {
		// Instantiate copies public fields, so enemies cloned later from these four held objects
		// also start with speed 0.
		GameScreen screen = GameScreen.Instance;
		foreach (GameObject enemy in new[] { screen.Enemy_tim, screen.Enemy_do, screen.Enemy_vang, screen.Enemy_xanh }) {
			enemy.GetComponent<MoveEnemy2> ().speed = 0;
		}
		Array.ForEach (Enemies, enemy => enemy.speed = 0);
	}

	static string TouchEnemy () {
		// Moves the first enemy onto the player and waits two seconds, long enough for the touch
		// to be handled before the caller checks lives or dialogs.
		Enemies [0].transform.position = Player.transform.position;
		return Play ("wait 2");
	}

	[Fact]
	public void MenuStartsWithTheSavedSettings () {
		// A saved 1 means off. Booting with both at 1 must pause the menu music rather than play
		// it, and leave both toggles unchecked. The first difficulty toggle is still on by
		// default.
		PlayerPrefs.SetInt ("StateMusic", 1);
		PlayerPrefs.SetInt ("StateSound", 1);
		string output = Capture (Program.Boot);
		Assert.Contains ("audio: pause menu music", output);
		Assert.DoesNotContain ("play menu music", output);
		Setting setting = Find<Setting> ();
		Assert.False (setting.toggleMusic.value);
		Assert.False (setting.toggleSound.value);
		Assert.True (setting.toggleLevel [0].value);
	}

	[Fact]
	public void MusicToggleSavesAndPausesInTurn () {
		// Each click flips the saved StateMusic between 1 (paused) and 2 (playing), starting from
		// the default playing state.
		Assert.Contains ("audio: pause menu music", Play ("click toggleMusic"));
		Assert.Equal (1, PlayerPrefs.GetInt ("StateMusic"));
		Assert.Contains ("audio: play menu music", Play ("click toggleMusic"));
		Assert.Equal (2, PlayerPrefs.GetInt ("StateMusic"));
	}

	[Fact]
	public void SoundToggleSilencesGameSounds () {
		Play ("click toggleSound");
		Assert.Equal (1, PlayerPrefs.GetInt ("StateSound"));
		StartLevel (1);
		Freeze ();
		// Going right from the start frightens the enemies within 1.5 seconds, yet with sound off
		// that clip's name must not be printed.
		string output = Play ("key right", "wait 1.5");
		Assert.True (Enemies [0].fearPacMan);
		Assert.DoesNotContain ("eatDotExtraClip", output);
	}

	[Fact]
	public void DifficultyTogglesSaveTheLevelAndIgnoreTheOneSwitchedOff () {
		Play ("click toggleHard");
		Assert.Equal (3, PlayerPrefs.GetInt ("StateLevel"));
		// Clicking the toggle that is already on prints nothing. Switching to Normal saves 2 and
		// turns the Hard toggle off.
		Assert.Equal ("", Play ("click toggleHard"));
		Play ("click toggleNormal");
		Assert.Equal (2, PlayerPrefs.GetInt ("StateLevel"));
		Assert.False (Find<Setting> ().toggleLevel [2].value);
	}

	[Fact]
	public void ControlChooserSavesTheItemUnderTheSelector () {
		// SetControl saves 1. Two moves right reach 3 and put Control_button at x 0, and one move
		// left then saves 2.
		Play ("call Setting SetControl");
		Assert.Equal (1, PlayerPrefs.GetInt ("MoveMode"));
		Play ("call Setting SetMoveRight", "call Setting SetMoveRight");
		Assert.Equal (3, PlayerPrefs.GetInt ("MoveMode"));
		Assert.Equal (0f, GameObject.Find ("Control_button").transform.position.x, 3);
		Play ("call Setting SetMoveLeft");
		Assert.Equal (2, PlayerPrefs.GetInt ("MoveMode"));
	}

	[Fact]
	public void ChoosingALevelStartsAFreshGameOnItsMap () {
		// These stale values must be reset by starting a level: three lives, map 1's dot count and
		// no game over.
		GameContext.NUMBER_LIVES_PLAYER = 0;
		GameContext.NUMBER_DOT = 5;
		string output = StartLevel (2);
		Assert.Contains ("audio: pause menu music", output);
		Assert.Equal ("Game", Engine.sceneName);
		Assert.Equal (1, GameContext.curLevelMap);
		Assert.Equal (3, GameContext.NUMBER_LIVES_PLAYER);
		Assert.Equal (Dots (1), GameContext.NUMBER_DOT);
		Assert.False (GameContext.gameOver);
	}

	[Fact]
	public void RoundStartsWithEveryoneOnTheirCells () {
		PlayerPrefs.SetInt ("MoveMode", 2);
		// With MoveMode 2 the arrow controls show and the joystick hides. With three lives hearth2
		// shows and hearth3 does not.
		string output = Play ("click Level1", "wait 0.04");
		Assert.Equal (100, Code (Player.curI, Player.curJ));
		Assert.Equal (4, Enemies.Length);
		Assert.All (Enemies, enemy => Assert.Equal (100 + enemy.typeEnemy, Code (enemy.curI, enemy.curJ)));
		GameScreen screen = GameScreen.Instance;
		Assert.True (screen.hearth2.activeSelf);
		Assert.False (screen.hearth3.activeSelf);
		Assert.True (screen.arrow.activeSelf);
		Assert.False (screen.joystick.activeSelf);
		Assert.Contains ("audio: play game start", output);
		Play ("wait 1.2");
		Assert.Equal ("00:01", screen.textTime.text);
	}

	[Theory]
	[InlineData (0, "key right", 1)]
	[InlineData (2, "swipe left", -1)]
	[InlineData (1, "joy 90", 1)]
	[InlineData (3, "call GameScreen SetDirLeft", -1)]
	public void EachControlMovesThePlayer (int moveMode, string command, int way) {
		PlayerPrefs.SetInt ("MoveMode", moveMode);
		StartLevel (1);
		Freeze ();
		Play (command, "wait 0.5");
		Assert.Equal (way, Math.Sign (Player.curJ - 5));
	}

	[Fact]
	public void TurnIsQueuedUntilOpenAndPlayerStopsAtTheCorridorEnd () {
		PlayerPrefs.SetInt ("MoveMode", 1);
		StartLevel (1);
		Freeze ();
		// Up is pressed before the corridor has an opening, so the player keeps going left. It
		// must stop at row 5, column 3 and not move in the next half second.
		Play ("key left", "key up", "wait 2.5");
		Assert.Equal ((5, 3), (Player.curI, Player.curJ));
		Vector3 stop = Player.transform.position;
		Play ("wait 0.5");
		Assert.Equal (stop, Player.transform.position);
		// -132 degrees is down alone: the left sector starts at -130.
		Play ("joy -132", "wait 1.5");
		Assert.Equal ((7, 3), (Player.curI, Player.curJ));
	}

	[Fact]
	public void PowerDotFrightensAndTheLastDotWins () {
		StartLevel (1);
		Freeze ();
		// With only four dots left, the dots eaten on the way right empty the board. The same run
		// both frightens the enemies and wins, saving MaxLevelEaseUnlock as 2 under the default
		// StateLevel.
		GameContext.NUMBER_DOT = 4;
		string output = Play ("key right", "wait 1.5");
		Assert.All (Enemies, enemy => Assert.True (enemy.fearPacMan));
		// The newline right after the clip name checks that the clip plays unmuted, since the
		// stub's AudioSource.Play appends " (muted)" otherwise.
		Assert.Contains ("audio: play clipEnemyFearPacman" + Environment.NewLine, output);
		Assert.True (GameContext.gameWin);
		Assert.True (Manager.dialogGameWin.activeSelf);
		Assert.Contains ("audio: play clipWin once", output);
		Assert.Equal (2, PlayerPrefs.GetInt ("MaxLevelEaseUnlock"));
	}

	[Fact]
	public void EnemiesRoamAndKillThePlayer () {
		StartLevel (1);
		// Left to move on their own for 1.5 seconds, no enemy may end on a cell coded 1, and at
		// least one must have left its home cell.
		Play ("wait 1.5");
		Assert.All (Enemies, enemy => Assert.NotEqual (1, Code (enemy.curI, enemy.curJ)));
		Assert.Contains (Enemies, enemy => Code (enemy.curI, enemy.curJ) != 100 + enemy.typeEnemy);
		Freeze ();
		// Enemy 1 is also placed on the player, so two enemies touch it at once, yet the asserts
		// expect only one life lost.
		Enemies [1].transform.position = Player.transform.position;
		string output = TouchEnemy ();
		Assert.Contains ("audio: play pacmanDie once", output);
		Assert.Equal (2, GameContext.NUMBER_LIVES_PLAYER);
		Assert.False (GameScreen.Instance.hearth2.activeSelf);
		Assert.Equal (100, Code (Player.curI, Player.curJ));
		Assert.All (Enemies, enemy => Assert.Equal (100 + enemy.typeEnemy, Code (enemy.curI, enemy.curJ)));
	}

	[Fact]
	public void EatenEnemyGoesHomeAsEyesAndComesBack () {
		StartLevel (1);
		Freeze ();
		Play ("key right", "wait 1.5");
		MoveEnemy2 eaten = Enemies [0];
		eaten.transform.position = Player.transform.position;
		// The frightened enemy on the player is eaten within a tenth of a second: one MoveEnemyDie
		// appears and three MoveEnemy2 remain.
		Assert.Contains ("audio: play eatDotEnemyClip once", Play ("wait 0.1"));
		Assert.Single (Object.FindObjectsOfType<MoveEnemyDie> ());
		Assert.Equal (3, Enemies.Length);
		// Six seconds let the eyes get home and an enemy of the same typeEnemy stand on its home
		// cell again.
		string output = Play ("wait 6");
		Assert.Empty (Object.FindObjectsOfType<MoveEnemyDie> ());
		MoveEnemy2 back = Enemies.Single (enemy => enemy.typeEnemy == eaten.typeEnemy);
		Assert.Equal (100 + back.typeEnemy, Code (back.curI, back.curJ));
		// The move loop comes back unmuted when the fear is over.
		Assert.Contains ("audio: play clipEnemyMove" + Environment.NewLine, output);
	}

	[Fact]
	public void LosingTheLastLifeOffersTheInviteThenGameOver () {
		StartLevel (1);
		Freeze ();
		// With one life left, the touch must open the invite dialog first. Only cancelling it
		// shows game over, plays the losing clip and asks for an interstitial ad.
		GameContext.NUMBER_LIVES_PLAYER = 1;
		TouchEnemy ();
		Assert.True (Manager.dialogInviteFB.activeSelf);
		Assert.False (Manager.dialogGameOver.activeSelf);
		string output = Play ("call GameManager InviteCancel");
		Assert.True (Manager.dialogGameOver.activeSelf);
		Assert.Contains ("audio: play clipLose once", output);
		Assert.Contains ("AdmobWP: Interstitial True", output);
	}

	[Fact]
	public void LivesHideTheirHeartsAndTheInviteComesOnce () {
		StartLevel (1);
		Freeze ();
		GameScreen screen = GameScreen.Instance;
		TouchEnemy ();
		Assert.False (screen.hearth2.activeSelf);
		Assert.True (screen.hearth1.activeSelf);
		TouchEnemy ();
		Assert.False (screen.hearth1.activeSelf);
		TouchEnemy ();
		Assert.True (Manager.dialogInviteFB.activeSelf);
		// Accepting the invite gives one life back and closes the dialog. The next death then goes
		// straight to game over with no second invite.
		Play ("call GameManager InviteOK", "wait 0.5");
		Assert.Equal (1, GameContext.NUMBER_LIVES_PLAYER);
		Assert.False (GameContext.gameOver);
		Assert.False (Manager.dialogInviteFB.activeSelf);
		TouchEnemy ();
		Assert.True (Manager.dialogGameOver.activeSelf);
		Assert.False (Manager.dialogInviteFB.activeSelf);
	}

	[Fact]
	public void PauseHoldsTimerAndPlayerUntilResume () {
		StartLevel (1);
		Freeze ();
		// Pausing after 0.3 seconds of movement must hold the player still and keep the clock at
		// 00:00 through a second of waiting; Resume lets the player move again.
		Play ("key right", "wait 0.3", "call GameManager ShowDialogPause");
		Vector3 held = Player.transform.position;
		Play ("wait 1");
		Assert.True (Manager.dialogPause.activeSelf);
		Assert.Equal (held, Player.transform.position);
		Assert.Equal ("00:00", GameScreen.Instance.textTime.text);
		Play ("call GameManager Resume", "wait 0.5");
		Assert.NotEqual (held, Player.transform.position);
		Assert.False (Manager.dialogPause.activeSelf);
	}

	[Fact]
	public void PauseIsRefusedWhileOverWonOrInADialog () {
		StartLevel (1);
		// Sets each GameContext flag by reflection and clears it afterwards, so each pass checks
		// one flag alone.
		foreach (string flag in new[] { "gameOver", "gameWin", "isShowDialog" }) {
			typeof(GameContext).GetField (flag).SetValue (null, true);
			Play ("call GameManager ShowDialogPause");
			Assert.False (Manager.dialogPause.activeSelf);
			Assert.False (GameContext.isPause);
			typeof(GameContext).GetField (flag).SetValue (null, false);
		}
	}

	[Fact]
	public void DialogButtonsRestartGoOnOrLeave () {
		StartLevel (1);
		GameContext.NUMBER_LIVES_PLAYER = 1;
		// Restart brings back three lives and map 0's dots, and NextLevel moves to map 1.
		// BackToMenu then returns to the Level scene and plays the menu music.
		Play ("call GameManager Restart", "wait 0.1");
		Assert.Equal (3, GameContext.NUMBER_LIVES_PLAYER);
		Assert.Equal (Dots (0), GameContext.NUMBER_DOT);
		Play ("call GameManager NextLevel", "wait 0.1");
		Assert.Equal (1, GameContext.curLevelMap);
		Assert.Equal (Dots (1), GameContext.NUMBER_DOT);
		Assert.Contains ("audio: play menu music", Play ("call GameManager BackToMenu", "wait 0.1"));
		Assert.Equal ("Level", Engine.sceneName);
	}

	[Fact]
	public void InGameSoundAndMusicSwitchInTurn () {
		PlayerPrefs.SetInt ("StateSound", 1);
		PlayerPrefs.SetInt ("StateMusic", 1);
		StartLevel (1);
		Assert.Equal ("off sound", Manager.spriteSound.spriteName);
		Assert.Equal ("off music", Manager.spriteMusic.spriteName);
		// Both start off, as the sprite names show. One click each turns both on and saves 2, and
		// a second pair turns them off and saves 1.
		Assert.Contains ("audio: play game start", Play ("call GameManager changeSound", "call GameManager changeMusic"));
		Assert.Equal ("on sound", Manager.spriteSound.spriteName);
		Assert.Equal ((2, 2), (PlayerPrefs.GetInt ("StateSound"), PlayerPrefs.GetInt ("StateMusic")));
		Assert.Contains ("audio: pause game start", Play ("call GameManager changeSound", "call GameManager changeMusic"));
		Assert.Equal ("off music", Manager.spriteMusic.spriteName);
		Assert.Equal ((1, 1), (PlayerPrefs.GetInt ("StateSound"), PlayerPrefs.GetInt ("StateMusic")));
		PlayerPrefs.SetInt ("StateMusic", 2);
		Assert.DoesNotContain ("play enemyMove", Play ("call GameManager Restart", "wait 0.1", "call GameManager changeMusic", "wait 5"));
	}

	[Fact]
	public void InvitesGiveLivesUpToFourThenOnlyTheToast () {
		// An invite from three lives gives four and shows hearth3, and further invites keep four.
		// By the fourth call only the limit toast is printed, and no dialog is left open.
		StartLevel (1);
		Assert.Contains ("toast: Invite friend successfully", Play ("call GameManager InviteFriend"));
		Assert.Equal (4, GameContext.NUMBER_LIVES_PLAYER);
		Assert.True (GameScreen.Instance.hearth3.activeSelf);
		Play ("call GameManager InviteFriend", "call GameManager InviteFriend");
		Assert.Equal (4, GameContext.NUMBER_LIVES_PLAYER);
		string output = Play ("call GameManager InviteFriend", "wait 0.1");
		Assert.Contains ("toast: Limited invites friend", output);
		Assert.DoesNotContain ("successfully", output);
		Assert.False (GameContext.isShowDialog);
	}

	[Fact]
	public void CancelledInviteGivesNoLife () {
		StartLevel (1);
		// With the social answer set to Cancel, an invite must leave the lives at three and print
		// no toast.
		BPSocial.Instance.answer = ActionState.Cancel;
		string output = Play ("call GameManager InviteFriend");
		Assert.Equal (3, GameContext.NUMBER_LIVES_PLAYER);
		Assert.False (GameContext.isShowDialog);
		Assert.DoesNotContain ("toast", output);
	}

	[Theory]
	[InlineData (1, "MaxLevelEaseUnlock")]
	[InlineData (2, "MaxLevelNormaUnlock")]
	[InlineData (3, "MaxLevelHardUnlock")]
	public void WinningAnEarlierLevelKeepsTheHigherUnlock (int stateLevel, string key) {
		// A saved unlock of 5 on the track chosen by StateLevel must stay 5 after winning level 1,
		// which on a fresh save gives 2.
		PlayerPrefs.SetInt ("StateLevel", stateLevel);
		PlayerPrefs.SetInt (key, 5);
		StartLevel (1);
		Freeze ();
		GameContext.NUMBER_DOT = 1;
		Play ("key right", "wait 0.5");
		Assert.True (GameContext.gameWin);
		Assert.Equal (5, PlayerPrefs.GetInt (key));
	}

	[Fact]
	public void OneAdBridgeSurvivesSceneLoadsAndPassesRequests () {
		// The bridge is read before any level loads. After going to Game and back to the menu,
		// exactly one AdmobWP exists, and it is that same object.
		AdmobWP bridge = AdmobWP.InStance;
		string output = Play ("click Level1", "wait 0.1", "call GameManager ShowDialogPause", "call GameManager BackToMenu", "wait 0.1");
		Assert.Contains ("AdmobWP: Interstitial True", output);
		Assert.Same (bridge, Object.FindObjectsOfType<AdmobWP> ().Single ());
	}

	[Fact]
	public void SceneHelpersScaleSpinAndClearTheParticle () {
		// The menu helpers must have placed the title at x 1.8, scaled the background to 1.5 by
		// 1.25, and turned the sun over 0.2 seconds.
		Assert.Equal (1.8f, GameObject.Find ("title").transform.localPosition.x, 3);
		Assert.Equal ((1.5f, 1.25f), (GameObject.Find ("background").transform.localScale.x, GameObject.Find ("background").transform.localScale.y));
		Quaternion sun = GameObject.Find ("sun").transform.rotation;
		Play ("wait 0.2");
		Assert.NotEqual (sun.z, GameObject.Find ("sun").transform.rotation.z);
		StartLevel (1);
		Freeze ();
		Quaternion dot = GameObject.Find ("dot 1 2").transform.rotation;
		Play ("key right", "wait 0.4");
		Assert.NotEqual (dot.y, GameObject.Find ("dot 1 2").transform.rotation.y);
		// The eaten dot's particle clone puts each child on the Player sorting layer and is
		// destroyed within a second. A destroyed Object converts to false.
		GameObject particle = GameObject.Find ("particle(Clone)");
		foreach (Transform child in particle.transform) {
			Assert.Equal ("Player", child.GetComponent<Renderer> ().sortingLayerName);
		}
		Play ("wait 1");
		Assert.False (particle);
	}

	[Fact]
	public void RoundStartReachesThePushService () {
		// Starting a round must print the push service's registration line.
		Assert.Contains ("push: registered", StartLevel (1));
	}
}
