/*
 * Builds and runs one maze round. It reads the unlocked-level limit and the control mode from
 * PlayerPrefs, shows hearts for the current lives, and places Pac-Man and four enemy kinds on grid
 * cells coded in GameContext.mapLevel. Each cell is matched to a scene object named "map i j":
 * code 100 places Pac-Man, and codes 101 to 104 place one enemy kind each. When Pac-Man dies,
 * every enemy is cleared, a life is taken and everything respawns, and running out of lives passes
 * control to GameManager's invite or game-over dialogs. The round timer runs only while no
 * game-over, win, dialog or pause flag is set, and the direction methods pass input to the spawned
 * Pac-Man and rotate the arrow control.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameScreen : MonoBehaviour {

	public GameObject PacMan;
	public GameObject Enemy_tim;
	public GameObject Enemy_do;
	public GameObject Enemy_vang;
	public GameObject Enemy_xanh;
	public GameObject EnemyDie;

	public GameObject hearth1,hearth2,hearth3;
	public GameObject arrow;
	public GameObject buttonControl;
	public GameObject joystick;
	public UILabel textTime;
	public GameObject[] listItemBG;

	/// <summary>
	/// Copied from GameContext when the component is created, so GameWin uses the level that was
	/// loaded even if the shared index changes later.
	/// </summary>
	int curLevel=GameContext.curLevelMap;
	int maxLevelUnlock;

	public static GameScreen mInstance;

	private int stateLevel;

	public static GameScreen Instance
	{
		get
		{
			if (mInstance == null) {
				mInstance = FindObjectOfType(typeof(GameScreen)) as GameScreen;
			}
			return mInstance;
		}
	}


	/// <summary>
	/// Holds the most recently spawned Pac-Man, and the direction methods do nothing while it is
	/// null or destroyed.
	/// </summary>
	private  GameObject pacMon ;
	/// <summary>
	/// Start cells of the four enemy kinds, kept from the last InitEnemy for SpawnEnemy and
	/// SpawnEnemyDie. Each stays null if its code is absent from the map.
	/// </summary>
	private GameObject objPosEnemy1, objPosEnemy2, objPosEnemy3, objPosEnemy4;
	private GameObject posEnm;
	private float _time;

	#region Base
	void Awake(){
		// States 1 to 3 read their saved limit; any other state leaves maxLevelUnlock at 0.
		stateLevel = PlayerPrefs.GetInt ("StateLevel");
		if (stateLevel == 1) {
			maxLevelUnlock = PlayerPrefs.GetInt ("MaxLevelEaseUnlock");
		}else if (stateLevel == 2){
			maxLevelUnlock = PlayerPrefs.GetInt ("MaxLevelNormaUnlock");
		}else if (stateLevel == 3){
			maxLevelUnlock = PlayerPrefs.GetInt ("MaxLevelHardUnlock");
		}

		// Only 1, 2 or 3 turns on a control, so any other value, including a missing key, leaves
		// all three inactive.
		int moveMode = PlayerPrefs.GetInt ("MoveMode");
		if (moveMode == 3) {
			buttonControl.SetActive (true);
		}else if (moveMode == 2) {
			arrow.SetActive (true);
		}else if (moveMode == 1) {
			joystick.SetActive (true);
		}

		SetLives ();
	}
	// Use this for initialization
	void Start () {
		GameContext.reset ();
		// Collects the tagged background cells after one second, and SpawnEnemyDie searches this
		// list, so it relies on this call having run.
		Invoke ("GetListItemMap", 1f);
		InitPacMan ();
		InitEnemy ();
		GameThrive.Init("YOUR_GAMETHRIVE_APP_ID","YOUR_GOOGLE_PROJECT_NUMBER",HandleNotification);
	}

	static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive){
	}

	void SetLives(){
		// Hearts start visible and are hidden from the top: 3 lives hides the third, 2 hides two,
		// 1 hides all three, and 4 hides none. The number of hearts shown is therefore lives minus
		// one.
		if (GameContext.NUMBER_LIVES_PLAYER == 3) {
			hearth3.SetActive (false);
		}else if (GameContext.NUMBER_LIVES_PLAYER == 2) {
			hearth2.SetActive (false);
			hearth3.SetActive (false);
		}else if (GameContext.NUMBER_LIVES_PLAYER == 1) {
			hearth1.SetActive (false);
			hearth2.SetActive (false);
			hearth3.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!GameContext.gameOver && !GameContext.gameWin && !GameContext.isShowDialog && !GameContext.isPause) {
			SetTime();
		}
	}
	
	 
	private void GetListItemMap(){
		listItemBG = GameObject.FindGameObjectsWithTag ("Background");
	}

	public void InitPacMan (){
		Debug.Log ("number lives "+GameContext.NUMBER_LIVES_PLAYER);
		if (GameContext.NUMBER_LIVES_PLAYER > 0 ) {
			// The break ends only the current row's inner loop, so later rows are still scanned.
			for (int i = 0; i < GameContext.maxI; i++) {
				for (int j = 0; j < GameContext.maxJ; j++) {
					if (GameContext.mapLevel [GameContext.curLevelMap, i, j] == 100) {
						GameObject PosItem = GameObject.Find ("map " + i + " " + j);
						// If no scene object has the cell's name, nothing spawns and pacMon keeps
						// its previous reference.
						if (PosItem) {
							pacMon = Instantiate (PacMan, PosItem.transform.position, Quaternion.identity) as GameObject;
						}
						break;
					}
				}
			}
		} else if (GameContext.NUMBER_LIVES_PLAYER == 0) {
			GameOver();
		}
	}

	private void UpdateLifes(){
		// Decrements first and then hides the heart for the new count: 4 to 3 hides the third
		// heart, 3 to 2 the second, and 2 to 1 the first, keeping the lives-minus-one rule from
		// SetLives.
		GameContext.NUMBER_LIVES_PLAYER--;
		if (GameContext.NUMBER_LIVES_PLAYER == 3) {
			hearth3.SetActive(false);
		}else if (GameContext.NUMBER_LIVES_PLAYER == 2) {
			hearth2.SetActive(false);
		}else if (GameContext.NUMBER_LIVES_PLAYER == 1) {
			hearth1.SetActive(false);
		}
	}

	public void UpdateLivingLife () {
		// Reverses UpdateLifes after a life is added: reaching 4 shows the third heart, 3 shows
		// the second, and 2 shows the first.
		if (GameContext.NUMBER_LIVES_PLAYER == 4) {
			hearth3.SetActive(true);
		}else if (GameContext.NUMBER_LIVES_PLAYER == 3) {
			hearth2.SetActive(true);
		}else if (GameContext.NUMBER_LIVES_PLAYER == 2) {
			hearth1.SetActive(true);
		}
	}

	public void InitEnemy(){
		for (int i = 0; i < GameContext.maxI; i++) {
			for (int j = 0; j < GameContext.maxJ; j++) {
				// Each matching cell overwrites the stored start object for its kind, so if a code
				// repeats, the last cell in scan order becomes that kind's respawn point.
				if (GameContext.mapLevel[GameContext.curLevelMap, i, j] == 101) {
					objPosEnemy1 = GameObject.Find ("map " + i + " " + j);
					if (objPosEnemy1) {
						Instantiate (Enemy_tim, objPosEnemy1.transform.position, Quaternion.identity);
					}
				}
				if (GameContext.mapLevel[GameContext.curLevelMap, i, j] == 102) {
					objPosEnemy2 = GameObject.Find ("map " + i + " " + j);
					if (objPosEnemy2) {
						Instantiate (Enemy_do, objPosEnemy2.transform.position, Quaternion.identity);
					}
				}
				if (GameContext.mapLevel[GameContext.curLevelMap, i, j] == 103) {
					objPosEnemy3 = GameObject.Find ("map " + i + " " + j);
					if (objPosEnemy3) {
						Instantiate (Enemy_vang, objPosEnemy3.transform.position, Quaternion.identity);
					}
				}
				if (GameContext.mapLevel[GameContext.curLevelMap, i, j] == 104) {
					objPosEnemy4 = GameObject.Find ("map " + i + " " + j);
					if (objPosEnemy4) {
						Instantiate (Enemy_xanh, objPosEnemy4.transform.position, Quaternion.identity);
					}
				}
			}
		}
		
	}

	public void SpawnEnemyDie(Transform pos, int typeEnemy ){
		// Finds the dying enemy's grid cell from its MoveEnemy2 component, then the background
		// object with the same name.
		int i = pos.gameObject.GetComponent<MoveEnemy2> ().curI;
		int j = pos.gameObject.GetComponent<MoveEnemy2> ().curJ;
		foreach (GameObject node in listItemBG) {
			if (node.name.Equals("map "+ i + " " + j)){
				posEnm = node;
				break;
			}
		}
		// posEnm is a field, so if no name matches, the position from the previous match is used.
		GameObject enemy = Instantiate (EnemyDie, posEnm.transform.position, Quaternion.identity) as GameObject;
		MoveEnemyDie objEnemy = enemy.GetComponent<MoveEnemyDie> ();
		objEnemy.typeEnemy = typeEnemy;
		// typeEnemy 1 to 4 selects start cells in InitEnemy's order, codes 101 to 104; any other
		// value leaves target unset.
		if (typeEnemy == 1) {
			objEnemy.target = objPosEnemy1;
		} else if(typeEnemy == 2) {
			objEnemy.target = objPosEnemy2;
		} else if(typeEnemy == 3) {
			objEnemy.target = objPosEnemy3;
		} else if(typeEnemy == 4) {
			objEnemy.target = objPosEnemy4;
		}
	}

	public void SpawnEnemy(int typeEnemy){
		if (typeEnemy == 1) {
			Instantiate (Enemy_tim, objPosEnemy1.transform.position, Quaternion.identity);
		}else if (typeEnemy == 2) {
			Instantiate (Enemy_do, objPosEnemy2.transform.position, Quaternion.identity);
		}else if (typeEnemy == 3) {
			Instantiate (Enemy_vang, objPosEnemy3.transform.position, Quaternion.identity);
		}else if (typeEnemy == 4) {
			Instantiate (Enemy_xanh, objPosEnemy4.transform.position, Quaternion.identity);
		}
	}

	public void PacmanDie () {
		// Collects both the live enemies and the returning ones, so none are left over when
		// everything respawns.
		MoveEnemy2[] arrEnemy = MoveEnemy2.FindObjectsOfType (typeof(MoveEnemy2)) as MoveEnemy2[];
		MoveEnemyDie[] arrEnemyDie = MoveEnemyDie.FindObjectsOfType (typeof(MoveEnemyDie)) as MoveEnemyDie[];
		if (arrEnemyDie.Length > 0) {
			foreach (MoveEnemyDie node in arrEnemyDie) {
				Destroy(node.gameObject);
			}
		}
		foreach (MoveEnemy2 node in arrEnemy) {

			Destroy (node.gameObject);
		}
		// The life is taken before InitPacMan runs, so at 1 life the count drops to 0 and
		// InitPacMan calls GameOver instead of spawning.
		UpdateLifes ();
		InitPacMan ();
		InitEnemy ();

	}

	public void SetTime(){
		// Adds the real frame time. For example, _time of 125.7 gives 2 minutes and 5 seconds,
		// shown as 02:05.
		_time += Time.deltaTime;
		int minutes = (int)_time / 60;
		int seconds = (int)_time % 60;
		// Pads single digits with a leading zero, and shows minutes past 99 in full.
		string mi = minutes < 10 ? "0"+minutes : ""+minutes;
		string se = seconds < 10 ? "0"+seconds : ""+seconds;
		textTime.text = mi + ":" + se;
	}
	#endregion

	#region Game logic
	/// <summary>
	/// Game over
	/// </summary>
	private void GameOver () {
		print ("Game Over");
		GameContext.gameOver = true;
		// While isShowDialogInviteFB is false, a game over shows the invite dialog and sets the
		// flag, so later game overs go straight to the game-over dialog.
		if(!GameContext.isShowDialogInviteFB) {
			GameManager.Instance.ShowDialogInviteFB();
			GameContext.isShowDialogInviteFB = true;
		} else {
			GameManager.Instance.ShowDialogGameOver ();
		}

	}
	/// <summary>
	/// Do when user complete level map
	/// </summary>
	public void GameWin () {
		GameContext.gameWin = true;
		GameManager.Instance.ShowDialogGameWin ();
		// Stores two above curLevel, so winning level 4 stores 6; a lower win leaves a higher value.
		int nextLevel = curLevel + 1;
		// If stateLevel is outside 1 to 3, nothing is saved even when this check passes.
		if (maxLevelUnlock <= nextLevel)
		{
			if (stateLevel == 1)
			{
				PlayerPrefs.SetInt("MaxLevelEaseUnlock",nextLevel + 1);
			}
			else if (stateLevel == 2)
			{
				PlayerPrefs.SetInt("MaxLevelNormaUnlock",nextLevel + 1);
			}
			else if (stateLevel == 3)
			{
				PlayerPrefs.SetInt("MaxLevelHardUnlock",nextLevel + 1);
			}
		}
	}
	#endregion

	#region Move Pacmon
	public void SetDirUp () {
		// Each direction call is ignored when no Pac-Man has been spawned. The arrow's z rotation
		// is 0 for up, 180 for down, -90 for right and 90 for left.
		if (pacMon) {
			pacMon.GetComponent<PlayerControler> ().SetDirUp ();
			arrow.transform.rotation = Quaternion.Euler (Vector3.zero);
		}
			
	}
	
	public void SetDirDown () {
		if (pacMon) {
			pacMon.GetComponent<PlayerControler> ().SetDirDown ();
			arrow.transform.rotation = Quaternion.Euler (0, 0, 180);
		}
	}
	
	public void SetDirRight () {
		if (pacMon) {
			pacMon.GetComponent<PlayerControler> ().SetDirRight ();
			arrow.transform.rotation = Quaternion.Euler (0, 0, -90);
		}
	}
	
	public void SetDirLeft () {
		if (pacMon) {
			pacMon.GetComponent<PlayerControler> ().SetDirLeft ();
			arrow.transform.rotation = Quaternion.Euler (0, 0, 90);
		}
	}
	#endregion

}
