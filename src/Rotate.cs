using UnityEngine;

public class Rotate : MonoBehaviour
{

	// Update is called once per frame
	void Update ()
	{
        // Spins about its own position on the z axis at 20 degrees per second.
        transform.RotateAround(transform.position, new Vector3(0.0f, 0.0f, 1.0f), 20 * Time.deltaTime);
	}
}
