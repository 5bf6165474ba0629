/*
 * When something tagged Player enters its trigger, adds 25 health, capped at 100, through the
 * persistent logic found by name at start, then destroys itself.
 */
using UnityEngine;

public class Player25pcHealthPickup : MonoBehaviour {
	
	private GameObject persistentLogicAnchor;
	private PersistentLogicScript persistentGameLogicScript;

	// Use this for initialization
	void Start () {
		
		persistentLogicAnchor = GameObject.Find("PersistentLogicAnchor");
		if ( persistentLogicAnchor == null ) {
			return;
		}
		persistentGameLogicScript = persistentLogicAnchor.GetComponent<PersistentLogicScript>();
		
		
	}
	
	void OnTriggerEnter( Collider other ) {
		
		if ( other.gameObject.tag != "Player" ) {
			return;
		}

		persistentGameLogicScript.ModifyHealth( 25.0f );

		Destroy( gameObject );

	}
}
