/*
 * Spins the object about its local Z axis, backwards at rotationPS degrees per second, wrapping
 * the angle back into 0–360.
 */
using UnityEngine;

public class NegRotateZ : MonoBehaviour {

	public float rotationPS = 90.0f;

	// Update is called once per frame
	void Update () {

		Vector3 currentRotation = gameObject.transform.localRotation.eulerAngles;

		currentRotation.z -= rotationPS * Time.deltaTime;
		while ( currentRotation.z < 0.0f ) {
			currentRotation.z += 360.0f;
		}
		gameObject.transform.localRotation = Quaternion.Euler( currentRotation );

	}
}
