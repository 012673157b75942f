/// <summary>
/// State of the game in play, shared by the scripts, and the level maps.
/// </summary>
public class GameContext {
	public static int NUMBER_LIVES_PLAYER = 3;
	/// <summary>
	/// Dots left in the level: each PacDot adds itself in its Start, and the player takes one off per dot eaten.
	/// </summary>
	public static int NUMBER_DOT;
	public static bool gameOver;
	public static bool gameWin;
	public static bool isPause;
	public static bool isShowDialog;
	public static bool playerDie;
	public static bool isShowDialogInviteFB;
	public static int curLevelMap;
	public static int maxI = 9;
	public static int maxJ = 11;

	/// <summary>
	/// mapLevel[level, i, j]: row i, column j of each level. 1 a wall, 0 a path with a dot, 7 a path with a
	/// power dot, 6 a path with no dot, 100 the player's start, 101 to 104 the four enemies' starts. Every
	/// border cell is a wall.
	/// </summary>
	public static int[,,] mapLevel = {
		{
			{ 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 },
			{ 1, 7, 0, 0, 0, 0, 0, 0, 0, 7, 1 },
			{ 1, 0, 1, 1, 0, 1, 0, 1, 1, 0, 1 },
			{ 1, 0, 1, 101, 102, 6, 103, 104, 1, 0, 1 },
			{ 1, 0, 1, 1, 1, 0, 1, 1, 1, 0, 1 },
			{ 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1 },
			{ 1, 0, 1, 0, 1, 1, 1, 0, 1, 0, 1 },
			{ 1, 7, 0, 0, 0, 100, 0, 0, 0, 7, 1 },
			{ 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }
		},
		{
			{ 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 },
			{ 1, 7, 0, 0, 0, 1, 0, 0, 0, 7, 1 },
			{ 1, 0, 1, 1, 0, 1, 0, 1, 1, 0, 1 },
			{ 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1 },
			{ 1, 1, 0, 101, 102, 103, 104, 1, 0, 1, 1 },
			{ 1, 6, 0, 1, 1, 1, 1, 1, 0, 6, 1 },
			{ 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1 },
			{ 1, 7, 1, 0, 1, 100, 1, 0, 1, 7, 1 },
			{ 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }
		}
	};

	/// <summary>
	/// A new round: clears its flags. The lives and the dot count are left to resetPlayer.
	/// </summary>
	public static void reset () {
		gameOver = false;
		gameWin = false;
		isPause = false;
		isShowDialog = false;
		playerDie = false;
	}

	/// <summary>
	/// A new game, before its scene loads: three lives, no dots counted, the invite offer open again.
	/// </summary>
	public static void resetPlayer () {
		NUMBER_LIVES_PLAYER = 3;
		NUMBER_DOT = 0;
		isShowDialogInviteFB = false;
	}
}
