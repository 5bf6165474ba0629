/*
 * Drives an enemy tank. It sends its NavMeshAgent toward the player's position every
 * navUpdateInterval seconds, keeps the turret aimed at the player and asks the game logic to fire
 * a bolt when in range. Fire rate and range both grow with the wave modifier. The agent is stopped
 * once while the game is paused, ended or over, and resumed on the first active frame. A trigger
 * hit by a Bolt reports the death and destroys the tank.
 */
using UnityEngine;

public class HandleEnemyTank : MonoBehaviour {

	private Transform player;
	public Transform turret;
	public Transform turretShotSpawn;

	private float timeSinceLastUpdate = 0.0f;
	public float navUpdateInterval = 2.0f;

	private GameObject gameLogicAnchor;
	private GameLogicScript gameLogicScript;

	private bool isMoving = true;

	public float shootInterval = 1.0f;
	private float lastShotTime = 0.0f;

	public float shootDistance = 25.0f;

	// Use this for initialization
	void Start () {

		gameLogicAnchor = GameObject.Find("GameLogicAnchor");
		if ( gameLogicAnchor == null ) {
			return;
		}
		gameLogicScript = gameLogicAnchor.GetComponent<GameLogicScript>();


		GameObject playerMovementRootGameObject = GameObject.Find("PlayerMovementRoot");
		player = playerMovementRootGameObject.GetComponent<Transform>();

		// Starting both timers full makes the first frame set a destination and allows an
		// immediate shot.
		timeSinceLastUpdate = navUpdateInterval;
		lastShotTime = shootInterval;

	}
	
	// Update is called once per frame
	void Update () {

		if ( gameLogicScript == null ) {
			return;
		}

		// isMoving makes Stop run once per halt rather than every frame.
		if ( gameLogicScript.isLevelEnded ) {
			if ( isMoving ) {
				GetComponent<NavMeshAgent>().Stop();
				isMoving = false;
			}

			return;
		}

		if (gameLogicScript.isGameOver) {
			if ( isMoving ) {
				GetComponent<NavMeshAgent>().Stop();
				isMoving = false;
			}
			
			return;
		}

		if ( gameLogicScript.isPaused ){
			if ( isMoving ) {
				GetComponent<NavMeshAgent>().Stop();
				isMoving = false;
			}

			return;
		}

		if ( ! isMoving ) {
			GetComponent<NavMeshAgent>().Resume();
			isMoving = true;
		}

		timeSinceLastUpdate += Time.deltaTime;

		if ( timeSinceLastUpdate >= navUpdateInterval ) {
			UpdatePlayerTarget();
			// Subtracting keeps the retargeting period steady; leftover time counts toward the
			// next update.
			timeSinceLastUpdate -= navUpdateInterval;
		}

		HandleShooting( Time.deltaTime );

	}

	private void HandleShooting( float deltaTime ) {

		float waveModifier = gameLogicScript.GetCurrentWaveModifier();

		// rotate turret to look at player
		Vector3 directionToLookAt = player.position - transform.position;
		
		// The aim point is raised 6 units, and this raised vector is also the one measured for
		// range below.
		directionToLookAt.y += 6.0f;  // aim at player are!

		turret.rotation = Quaternion.LookRotation( directionToLookAt );

		lastShotTime += deltaTime;

		// At wave 4 (modifier 1.3) the interval drops to 1.0 / 1.3 ≈ 0.77 seconds and the range
		// grows to 25 × 1.3 = 32.5.
		if ( lastShotTime >= shootInterval / waveModifier ) {

			float magnitude = Vector3.Magnitude( directionToLookAt );

			if ( magnitude <= ( shootDistance * waveModifier ) ) {


				gameLogicScript.CreateEnemyBolt( turretShotSpawn.transform.position, directionToLookAt );
				// Out of range the timer keeps running, so the tank fires as soon as the player
				// comes within range.
				lastShotTime = 0.0f;
			}
		}
	}

	void OnTriggerEnter( Collider other ) {
		if ( other.gameObject.tag != "Bolt" ) {
			return;
		}

		gameLogicScript.MarkEnemyTankDied( transform );

		Destroy( gameObject );
	}

	private void UpdatePlayerTarget(){
	
		GetComponent<NavMeshAgent>().destination = player.position;
	}
}
