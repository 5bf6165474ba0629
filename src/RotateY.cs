/*
 * Spins the object about its local Y axis at rotationPS degrees per second, wrapping the angle
 * back below 360.
 */
using UnityEngine;

public class RotateY : MonoBehaviour {

	public float rotationPS = 90.0f;

	
	// Update is called once per frame
	void Update () {
		
		Vector3 currentRotation = gameObject.transform.localRotation.eulerAngles;

		currentRotation.y += rotationPS * Time.deltaTime;
		while ( currentRotation.y >= 360.0f ) {
			currentRotation.y -= 360.0f;
		}

		gameObject.transform.localRotation = Quaternion.Euler( currentRotation );
		
	}
}
