using UnityEngine;

public class CupRotator : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
		// Spins 10 degrees per second around Y, independent of frame rate.
		transform.Rotate(new Vector3(0.0f, Time.deltaTime * 10.0f, 0.0f));
	}
}
