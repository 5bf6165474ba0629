/*
 * Destroys this object on its first collision with anything not tagged Enemy, first asking the
 * game logic found under GameLogicAnchor to spawn an impact effect at its transform.
 */
using UnityEngine;

public class DieOnAnyCollisionExceptEnemyScript : MonoBehaviour {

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
	void OnCollisionEnter( Collision collision ) {

		if ( collision.gameObject.tag == "Enemy" )
			return;

		gameLogicScript.MarkImpact( transform );

		Destroy( gameObject );
	}
}
