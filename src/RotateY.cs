using UnityEngine;

/// <summary>
/// Spins the object around Y at rotationPS degrees per second, keeping the Euler angle below 360.
/// </summary>
public class RotateY : MonoBehaviour {

	public float rotationPS = 90.0f;

	
	// Update is called once per frame
	void Update () {
		
		Vector3 currentPodRotation = gameObject.transform.localRotation.eulerAngles;

		currentPodRotation.y += rotationPS * Time.deltaTime;
		// Wrapped down so the angle stays in the range 0 to 360 before it is converted back.
		while ( currentPodRotation.y >= 360.0f ) {
			currentPodRotation.y -= 360.0f;
		}

		gameObject.transform.localRotation = Quaternion.Euler( currentPodRotation );
		
	}
}
