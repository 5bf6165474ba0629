using UnityEngine;

/// <summary>
/// Counts down its lifetime and destroys its own GameObject once it reaches zero.
/// </summary>
public class AgeAndDieScript : MonoBehaviour {

	public float timetoLive = 3.0f;


	// Update is called once per frame
	void Update () {
	
		timetoLive -= Time.deltaTime;
		if ( timetoLive <= 0.0f ) {
			Destroy( gameObject );
		}
	}
}
