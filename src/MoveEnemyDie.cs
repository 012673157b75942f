using UnityEngine;

/// <summary>
/// The eyes of an eaten enemy: they go straight to the enemy's start cell, where the enemy comes back.
/// </summary>
public class MoveEnemyDie : MonoBehaviour {
	public int typeEnemy;
	public GameObject target;
	public float speed;

	void Update () {
		if (GameContext.gameOver || GameContext.gameWin || GameContext.isShowDialog || GameContext.isPause || GameContext.playerDie) {
			return;
		}
		transform.position = Vector3.MoveTowards (transform.position, target.transform.position, speed * Time.deltaTime);
		if (transform.position == target.transform.position) {
			GameScreen.Instance.SpawnEnemy (typeEnemy);
			Destroy (gameObject);
		}
	}
}
