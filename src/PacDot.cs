using UnityEngine;

public class PacDot : MonoBehaviour {
	public int typeDot;
	public GameObject particle;
	int spinSpeed;
	// Use this for initialization
	void Start () {
		// Every dot of any type adds to the shared count once.
		GameContext.NUMBER_DOT++;
		// Integer Random.Range excludes the max, so spin speed is 150 to 199 degrees per second.
		spinSpeed = Random.Range (150, 200);
	}
	
	// Update is called once per frame
	void Update () {
		if (typeDot == 1) {	
			transform.RotateAround (transform.position, new Vector3 (0, 1, 0), spinSpeed * Time.deltaTime);
		}
	}

	void rotateObj(){
		transform.RotateAround (transform.position, new Vector3 (0, 0, 1), 20 * Time.deltaTime);
	}
}
