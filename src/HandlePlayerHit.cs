/*
 * On a trigger contact with an EnemyBolt-tagged collider, passes the bolt's transform to the game
 * logic, which spawns an effect there and takes 15 health.
 */
using UnityEngine;

public class HandlePlayerHit : MonoBehaviour {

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
		if ( other.gameObject.tag != "EnemyBolt" ) {
			return;
		}

		gameLogicScript.RegisterPlayerHitByEnemyBolt( other.gameObject.transform );


	}

}
