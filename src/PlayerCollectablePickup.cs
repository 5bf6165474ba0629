/*
 * When something tagged Player enters its trigger, reports the pickup to the game logic, which
 * adds a point and lowers the count, then destroys itself.
 */
using UnityEngine;

public class PlayerCollectablePickup : MonoBehaviour {

	private GameObject gameLogicAnchor;
	private GameLogicScript gameLogicScript;

	// Use this for initialization
	void Start () {
		gameLogicAnchor = GameObject.Find("GameLogicAnchor");
		if ( gameLogicAnchor == null ) {
			return;
		}
		gameLogicScript = gameLogicAnchor.GetComponent<GameLogicScript>();

	}
	
	void OnTriggerEnter( Collider other ) {
		
		if ( other.gameObject.tag != "Player" ) {
			return;
		}

		gameLogicScript.MarkOneCollected( transform );


		Destroy( gameObject );

	}
}
