/*
 * Runs the pause, win, game-over and Facebook-invite dialogs, and the music and sound toggles
 * saved in PlayerPrefs. The static Instance is looked up in the scene on demand. GameScreen calls
 * it to show the invite and game-over dialogs, and this class calls back into GameScreen to
 * refresh hearts or respawn Pac-Man. Each invite request sets GameContext.isShowDialog, and the
 * asynchronous callback clears it and, on success, either adds a life or restores two lives and
 * restarts the round. Saved toggle states use 1 for off and 2 for on, and the in-memory counters
 * cycle 0, 1, 2 and wrap back to 0.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{

	public GameObject dialogGameWin;
	public GameObject dialogGameOver;
	public GameObject dialogPause;

	public GameObject dialogInviteFB;
	public GameObject fade;

	public AudioClip enemyMove;

	public static GameManager mInstance;
	/// <summary>
	/// Counts InviteFriend calls for the lifetime of this component and is never reset here.
	/// </summary>
	private int coutInvite = 0;

	/// <summary>
	/// Toggle counters where 0 means on and 1 means off; a change method that reaches 2 resets it
	/// to 0.
	/// </summary>
	private int coundMusic ;
	private int coundSound ;

	private int stateSound;
	private int stateMusic;

	public UISprite spriteSound;
	public UISprite spriteMusic;

	public AudioClip clipWin;
	public AudioClip clipLose;
	private AudioSource _as;

	/// <summary>
	/// Caches the first GameManager found in the scene, and looks it up again whenever the cached
	/// reference compares equal to null, as Unity reports for destroyed objects.
	/// </summary>
	public static GameManager Instance {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType (typeof(GameManager)) as GameManager;
			}
			return mInstance;
		}
	}

	// Use this for initialization
	void Start ()
	{

		// Must be fetched before setMusic, which can pause or play this AudioSource.
		_as = gameObject.GetComponent<AudioSource> ();
		setMusic ();
		setSound ();
	}
	
	void FixUpdate ()
	{
	}

	public void InviteFriend ()
	{
		coutInvite++;
		// Three invites are allowed: counts 1, 2 and 3 open the invite, and a count of 4 or more
		// only shows the toast.
		if (coutInvite <= 3) {
			BPSocial.Instance.InviteFriend (new FacebookActionFinishCallabck (CallBackInviteFriend));
			// While this flag is set, GameScreen's timer stops and ShowDialogPause refuses to
			// open, until the callback clears it.
			GameContext.isShowDialog = true;
		} else {
			GameUtil.Instance ().ShowToast ("Limited invites friend");
		}
	}

	/// <summary>
	/// Callback from facebook invite
	/// </summary>
	/// <param name="action">Action.</param>
	/// <param name="statae">Result of the action.</param>
	private void CallBackInviteFriend (ActionFacebook action, ActionState statae)
	{
		// Cleared on every result, including failure, so the timer resumes either way.
		GameContext.isShowDialog = false;
		if (action == ActionFacebook.InviteFriend && statae == ActionState.Success) {
			InviteFriendSuccess ();
		}
		
	}


	/// <summary>
	/// Do when invite friend success
	/// </summary>
	private void InviteFriendSuccess ()
	{
		// Lives are capped at 4, so with 4 lives the count stays the same but the success toast
		// still shows.
		if (GameContext.NUMBER_LIVES_PLAYER < 4) {
			GameContext.NUMBER_LIVES_PLAYER++;
			GameScreen.Instance.UpdateLivingLife ();
			print ("number lifes " + GameContext.NUMBER_LIVES_PLAYER);
		}
		GameUtil.Instance ().ShowToast ("Invite friend successfully, Pac-Mon +1");

	}
	// Invite more friend
	public void InviteOK ()
	{
		// Success here goes to GetLifeSuccess, which resets the lives count, instead of adding a
		// single life.
		BPSocial.Instance.InviteFriend (new FacebookActionFinishCallabck (CallBackInviteFriend2));
		GameContext.isShowDialog = true;
	}
	// Cancel invite 
	public void InviteCancel ()
	{
		StartCoroutine (GameUtil.Instance ().HideDialog (dialogInviteFB));
		// Marks game over before the dialog opens, so pausing and the timer stay blocked.
		GameContext.gameOver = true;
		ShowDialogGameOver ();
	}

	private void CallBackInviteFriend2 (ActionFacebook action, ActionState statae)
	{
		GameContext.isShowDialog = false;
		if (action == ActionFacebook.InviteFriend && statae == ActionState.Success) {
			GetLifeSuccess ();
		}
		
	}

	private void GetLifeSuccess() {
		// Sets lives to 2 rather than adding. PacmanDie then lowers it to 1, hides the first heart
		// and respawns Pac-Man and the enemies. gameOver is cleared first so the timer can run
		// again.
		GameContext.NUMBER_LIVES_PLAYER = 2;
		StartCoroutine (GameUtil.Instance ().HideDialog (dialogInviteFB));
		fade.SetActive (false);
		GameContext.gameOver = false;
		GameScreen.Instance.PacmanDie ();

	}

	public void ShowDialogGameWin ()
	{
		fade.SetActive (true);
		GameUtil.Instance ().ShowDialog (dialogGameWin);

		// Pauses the level music so the win clip is heard on its own.
		MuteMusic ();
		SoundManager.PlaySound (clipWin);
		SoundManager.SoundConfig ();

		ShowAdmob.Instance.ShowInterstitial2 ();
	}
	
	public void ShowDialogInviteFB ()
	{
		fade.SetActive (true);
		GameUtil.Instance ().ShowDialog (dialogInviteFB);
	}
	/// <summary>
	/// On dialog game over
	/// </summary>
	public void ShowDialogGameOver ()
	{	
		fade.SetActive (true);
		
		
		MuteMusic ();
		SoundManager.PlaySound (clipLose);
		SoundManager.SoundConfig ();
		
		ShowAdmob.Instance.ShowInterstitial2 ();

		GameUtil.Instance ().ShowDialog (dialogGameOver);
	}
	/// <summary>
	/// On dialog pause
	/// </summary>
	public void ShowDialogPause ()
	{
		// Pausing is refused while a game-over, win or invite dialog is up, so two dialogs cannot
		// open together.
		if (!GameContext.gameOver && !GameContext.gameWin && !GameContext.isShowDialog) {
			fade.SetActive (true);
			GameUtil.Instance ().ShowDialog (dialogPause);
			GameContext.isPause = true;
			ShowAdmob.Instance.ShowInterstitial (0, 2);
		}
	}
	
	
	public void Resume ()
	{
		fade.SetActive (false);
		StartCoroutine (GameUtil.Instance ().HideDialog (dialogPause));
		GameContext.isPause = false;
	}
	
	public void Restart ()
	{
		Application.LoadLevel ("Game");
		GameContext.resetPlayer ();
	}
	
	public void BackToMenu ()
	{
		fade.SetActive (false);
		Application.LoadLevel ("Level");
		BackgroundMusic.Instance.PlayMusic ();
	}
	/// <summary>
	/// Nexts the level.
	/// </summary>
	public void NextLevel ()
	{
		// The reloaded GameScreen copies this shared index into its curLevel field.
		GameContext.curLevelMap++;
		Application.LoadLevel ("Game");
		GameContext.resetPlayer ();
	}
	
	
	#region
	//////SETTING MUSIC
	
	private void setSound ()
	{
		// A saved value other than 1 or 2, including the 0 that GetInt returns for a missing key,
		// leaves the counter at 0 and the sprite unchanged.
		stateSound = PlayerPrefs.GetInt ("StateSound");
		SoundManager.SoundConfig ();
		if (stateSound == 1) {
			coundSound = 1;
			spriteSound.spriteName = "off sound";
		
		} else if (stateSound == 2) {
			coundSound = 0;
			spriteSound.spriteName = "on sound";
		}
	}
	
	private void setMusic ()
	{
		stateMusic = PlayerPrefs.GetInt ("StateMusic");
		if (stateMusic == 1) {
			coundMusic = 1;
			spriteMusic.spriteName = "off music";
			// With music saved as off, the source is paused and the enemy-move coroutine is never
			// started.
			MuteMusic ();
		} else if (stateMusic == 2) {
			coundMusic = 0;
			// With music on, the coroutine plays the current clip once and then switches the
			// source to the looping enemyMove clip.
			StartCoroutine (playeSoundEnemyMove ());
			spriteMusic.spriteName = "on music";
		}
	}
	
	public void changeSound ()
	{
		// For example, from on (0) a press gives 1 and saves off. The next press gives 2, which
		// resets to 0 and saves on.
		coundSound++;
		if (coundSound == 1) {
			spriteSound.spriteName = "off sound";
			PlayerPrefs.SetInt ("StateSound", 1);
			SoundManager.SoundConfig();
		}
		
		else if (coundSound == 2) {
			coundSound = 0;
			spriteSound.spriteName = "on sound";
			PlayerPrefs.SetInt ("StateSound", 2);
			SoundManager.SoundConfig();
		}
	}


	public void changeMusic ()
	{
		coundMusic++;
		if (coundMusic == 1) {
			Debug.Log ("Disable music");
			spriteMusic.spriteName = "off music";
			PlayerPrefs.SetInt ("StateMusic", 1);
			MuteMusic ();
		} else if (coundMusic == 2) {
			Debug.Log ("Enable music");
			coundMusic = 0;
			spriteMusic.spriteName = "on music";
			PlayerPrefs.SetInt ("StateMusic", 2);
			PlayMusic ();
		}
	}
	
	public void MuteMusic ()
	{
		_as.Pause ();
	}
	
	public void PlayMusic ()
	{
		// Plays only when the saved state is 2, so neither the coroutine nor changeMusic can start
		// music that is saved as off.
		if (PlayerPrefs.GetInt ("StateMusic") == 2) {
			_as.Play ();
		}
	}

	IEnumerator playeSoundEnemyMove() {
		PlayMusic ();
		// Waits for the full length of the clip assigned in the scene even if PlayMusic did not
		// start it, so _as.clip must be set.
		yield return new WaitForSeconds(_as.clip.length);
		_as.clip = enemyMove;
		PlayMusic ();
		_as.loop = true;
		
	}
	
	public void changeSoundMoveEnemy() {
	}
	
	public void changeSoundMoveEnemyFearPacMan() {
	}
	#endregion
}
