using UnityEngine;

public class SetLayerParticle : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Destroys the whole particle object after one second.
        Destroy(gameObject, 1);
        foreach (Transform child in transform)
        {
            // Every child needs a Renderer, or this throws.
            child.gameObject.GetComponent<Renderer>().sortingLayerName = "Player";
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
