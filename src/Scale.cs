using UnityEngine;

public class Scale : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Compares the aspect with a 320x480 reference. Example: 640x960 gives 1, and 480x640
        // gives 1.125, spreading x out.
        float ratio = (480f * Screen.width) / (320f * Screen.height);

        float x = transform.localPosition.x * ratio;

        transform.localPosition = new Vector3(x, transform.localPosition.y, 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
