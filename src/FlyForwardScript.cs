/*
 * Moves this object along its forward direction at a speed scaled by the current wave, and holds
 * it still while the game logic reports pause, level end or game over, or when no game logic was
 * found.
 */
using UnityEngine;

public class FlyForwardScript : MonoBehaviour {

	private GameObject gameLogicAnchor;
	private GameLogicScript gameLogicScript;

	public float velocityPS = 15.0f;
	
	// Use this for initialization
	void Start () {

		gameLogicAnchor = GameObject.Find("GameLogicAnchor");
		if ( gameLogicAnchor == null ) {
			return;
		}
		gameLogicScript = gameLogicAnchor.GetComponent<GameLogicScript>();	
	}
	
	// Update is called once per frame
	void Update () {
	
		if ( gameLogicScript == null ) {
			return;
		}

		if ( gameLogicScript.isPaused ) {
			return;
		}

		if ( gameLogicScript.isLevelEnded ) {
			return;
		}

		if ( gameLogicScript.isGameOver ) {
			return;
		}

		Vector3 currentPos = gameObject.transform.localPosition;

		float waveModifier = gameLogicScript.GetCurrentWaveModifier();
		
		// The speed scales with the wave: at wave 2 the modifier is 1.15, so 15 units per second
		// becomes 17.25.
		currentPos += gameObject.transform.forward * ( velocityPS * waveModifier ) * Time.deltaTime;
		
		gameObject.transform.localPosition = currentPos;
	}
}
