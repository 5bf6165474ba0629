/*
 * Logs its own name and destroys itself when something tagged Player enters its trigger.
 */
using UnityEngine;

public class PlayerPickup : MonoBehaviour {



	void OnTriggerEnter( Collider other ) {
		if ( other.gameObject.tag != "Player" ) {
			return;
		}

		Debug.Log( "Picked up: " +  gameObject.name );
		
		Destroy( gameObject );

	}
}
