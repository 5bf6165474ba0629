using UnityEngine;

/// <summary>
/// Spins the object around Z in the negative direction, keeping the Euler angle in the range 0 to
/// 360.
/// </summary>
public class NegRotateZ : MonoBehaviour {

	public float rotationPS = 90.0f;

	// Update is called once per frame
	void Update () {

		Vector3 currentTruckRotation = gameObject.transform.localRotation.eulerAngles;

		currentTruckRotation.z -= rotationPS * Time.deltaTime;
		// Wrapped so the angle never goes negative before it is converted back to a rotation.
		while ( currentTruckRotation.z < 0.0f ) {
			currentTruckRotation.z += 360.0f;
		}
		gameObject.transform.localRotation = Quaternion.Euler( currentTruckRotation );

	}
}
