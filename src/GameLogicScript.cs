/*
 * Runs one level. Each unpaused frame it turns the player toward the point under the mouse, moves
 * the player relative to the camera, fires player bolts, keeps the camera at a fixed offset,
 * spawns enemy tanks at random EnemySpawn markers and refreshes the HUD when doGuiUpdate is set.
 * Other scripts find it through GameLogicAnchor, call its Mark and Register methods on hits,
 * pickups and deaths, and read its isPaused, isLevelEnded and isGameOver flags to freeze. Score,
 * health and wave live in PersistentLogicScript. The level ends when the pickup count reaches
 * zero, and the game ends when health does.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameLogicScript : MonoBehaviour {
	
	// gamelogic

	public bool isPaused = false;
	public bool isLevelEnded = false;
	public bool isGameOver = false;

	/// <summary>
	/// Starts true so the HUD is filled on the first unpaused frame. Update clears it after a
	/// refresh, and PersistentLogicScript.MarkUpdateUI sets it again whenever score or health
	/// change.
	/// </summary>
	public bool doGuiUpdate = true;

	// player
	private float playerMoveSpeed = 35.0f;
	private float playerTurnSpeed = 5.0f;

	// enemies

	public float enemySpawnRate = 1.0f;

	/// <summary>
	/// This caps the tanks alive at once, not the total: MarkEnemyTankDied lowers
	/// currentEnemySpawns, so spawning resumes after a kill.
	/// </summary>
	public int maxEnemySpawns = 32;

	private int currentEnemySpawns = 0;

	/// <summary>
	/// Seconds gathered toward the next spawn. Each spawn uses up one enemySpawnRate.
	/// </summary>
	private float enemySpawnCounter = 0.0f;

	private GameObject[] listOfEnemySpawnGameObjects;


	public GameObject explosionEffect;

	// marker

	public GameObject marker;
	public Transform player;
	public Animator playerAnimator;

	// shoot

	public GameObject laserBolt;
	public Transform laserBoltSpawnPoint;

	public GameObject enemyLaserBolt;

	public GameObject enemyTank;

	public float playerShootInterval = 0.5f;

	/// <summary>
	/// Seconds since the last player shot.
	/// </summary>
	private float playerLastShotTime = 0.0f;

	private Transform mainCamera;

	/// <summary>
	/// The camera's starting local position, reused every frame as its fixed offset from the
	/// player.
	/// </summary>
	private Vector3 mainCameraOffset;

	private Vector3 mousePositionInWorld = Vector3.zero;

	private GameObject persistentLogicAnchor;

	private PersistentLogicScript persistentGameLogicScript;

	private GameObject healthBarGameObject;

	private Text scoreText;

	private Text waveText;

	private GameObject quitButton;

	private Text pickupsText;

	private RawImage wellDoneImage;
	private RawImage pausedImage;
	private RawImage gameOverImage;

	private bool isValidMousePositionInWorld = false;

	/// <summary>
	/// Pickups left in the level. It is counted once in Start and lowered by MarkOneCollected.
	/// </summary>
	private int nosCollectiblesInLevel = 0;

	// Use this for initialization
	void Start () {
		// Without the persistent object it loads the Start scene and leaves
		// persistentGameLogicScript null, so Update does nothing in this scene.
		persistentLogicAnchor = GameObject.Find("PersistentLogicAnchor");
		if ( persistentLogicAnchor == null ) {
			Application.LoadLevel("Start");
			return;
		}
		persistentGameLogicScript = persistentLogicAnchor.GetComponent<PersistentLogicScript>();

		healthBarGameObject = GameObject.Find("HealthBarFG");

		scoreText = GameObject.Find("ScoreText").GetComponent<Text>();

		waveText = GameObject.Find("WaveText").GetComponent<Text>();
		pickupsText = GameObject.Find("PickupsText").GetComponent<Text>();

		mainCamera = GameObject.Find("Main Camera").transform;
		mainCameraOffset = mainCamera.transform.localPosition;

		wellDoneImage = GameObject.Find("WellDoneImage").GetComponent<RawImage>();
		pausedImage = GameObject.Find("PausedImage").GetComponent<RawImage>();
		gameOverImage = GameObject.Find("GameOverImage").GetComponent<RawImage>();

		quitButton = GameObject.Find("QuitButton");
	
		// Starting at a full interval lets the first press fire at once.
		playerLastShotTime = playerShootInterval;

		PrepareCollectables();
		PrepareEnemySpawns();


	}
	
	// Update is called once per frame
	void Update () {

		// sanity check
		if ( persistentGameLogicScript == null ) {
			return;
		}

		if ( isGameOver ) {
			return;
		}

		// Game over is checked before level end, so zero health wins when both happen in one
		// frame. Setting the flag first keeps the coroutine from starting again on later frames.
		if ( persistentGameLogicScript.healthPercentage <= 0.0f ) {
			isGameOver = true;
			StartCoroutine( FinishGame() );
			return;
		}

		if ( isLevelEnded ) {
			return;
		}

		// A level with no Collectable objects at start ends on its first frame.
		if ( nosCollectiblesInLevel == 0 ) {
			isLevelEnded = true;
			StartCoroutine( FinishLevel() );
			return;
		}

		// toggle pause
		if ( ! isPaused ) {

			// update mouse position (useage depends...)
			UpdateMousePositionInWorld();

			// After pausing, the rest of this frame's movement, shooting and spawning still runs;
			// the pause takes effect next frame.
			if ( Input.GetButtonUp("Cancel")) {
				TogglePausedState();
			}

			// handle shooting
			if ( Input.GetButton("Fire1")) {
				HandlePlayerShooting( Time.deltaTime );
			}

			// handle player movement
			HandlePlayerMovement();

			// handle camera following player
			HandleCameraFollowingPlayer();

			// handle random enemy spawn given spawn iterval and max amount
			HandleRandomEnemySpawn( Time.deltaTime );


			// update GUI with score, health, etc
			if ( doGuiUpdate ) {
				UpdateHealthPercentage();
				UpdateScore();
				UpdateWave();
				UpdateCollected();
				doGuiUpdate = false;
			}
		}
		else {

			if ( Input.GetButtonUp("Cancel")) {
				TogglePausedState();
			}
		}
	}

	/// <summary>
	/// Shows the pause image and enables the quit button's image and interaction together, and
	/// hides them together on unpause.
	/// </summary>
	private void TogglePausedState() {
		
		isPaused = ! isPaused;
		
		pausedImage.enabled = isPaused;
		
		var buttonImage = quitButton.GetComponent<Image>();
		buttonImage.enabled = isPaused;
		var button =  quitButton.GetComponent<Button>();
		button.interactable = isPaused;
		
	}

	public void OnClickQuitButton() {
		persistentGameLogicScript.LoadLevelByName("Titles");
	}

	private void UpdateMousePositionInWorld() {

		isValidMousePositionInWorld = CalculateMouseClickPositionInWorld( out mousePositionInWorld );

	}

	/// <summary>
	/// Movement axes are mapped onto the camera's right and forward, flattened onto the ground
	/// plane, so "up" moves away from the camera. Turning toward the mouse point is limited to
	/// playerTurnSpeed radians per second, about 0.083 radians per frame at 60 fps.
	/// </summary>
	private void HandlePlayerMovement() {

		float horizontalMove = Input.GetAxis( "Horizontal" );
		float verticalMove = Input.GetAxis( "Vertical" );


		// handle player turning
		Vector3 directionToLookAt = mousePositionInWorld - player.transform.position;
		// With y zeroed the player only turns about the vertical axis and never tilts toward a
		// point above or below it.
		directionToLookAt.y = 0.0f;

		float rotationStep = playerTurnSpeed * Time.deltaTime;

		Vector3 newForward = Vector3.RotateTowards(player.transform.forward, directionToLookAt, rotationStep, 0.0f);

		// Keeps its facing while the mouse ray hits nothing.
		if ( isValidMousePositionInWorld ) {
			player.transform.rotation = Quaternion.LookRotation( newForward );
		}
	
		// move player
		Vector3 cameraForward = Camera.main.transform.forward; 
		cameraForward.y = 0.0f;
		cameraForward.Normalize();

		Vector3 cameraRight = Camera.main.transform.right;
		cameraRight.y = 0.0f;
		cameraRight.Normalize();


		Vector3 directionToMove = cameraRight * horizontalMove + cameraForward * verticalMove ;
		// Normalizing makes diagonal and partial stick input move at the full 35 units per second,
		// the same as straight input. Vector3.Normalize gives zero for a near-zero vector, so no
		// input means no movement.
		directionToMove.Normalize();
		
		player.transform.position += directionToMove * playerMoveSpeed * Time.deltaTime;

		// After normalizing, the magnitude is either about 1 or 0, so any input plays walk.
		if ( Vector3.Magnitude( directionToMove ) > 0.25f ) {
			playerAnimator.Play("walk");

		}
		else {
			playerAnimator.Play("idle");
		}

	}

	private void HandleCameraFollowingPlayer() {
		mainCamera.position = player.position + mainCameraOffset;
	}

	private void HandlePlayerShooting( float deltaTime ) {
	
		// The timer keeps counting while the mouse ray misses, up to one interval, so a shot may
		// fire as soon as it hits, but no burst.
		playerLastShotTime += deltaTime;

		if ( isValidMousePositionInWorld == false ) {
			playerLastShotTime = Mathf.Clamp( playerLastShotTime, 0.0f, playerShootInterval );
			return;
		}

		// Subtracting the interval rather than zeroing keeps the leftover time: with a 0.5
		// interval and 0.52 seconds elapsed, 0.02 carries over to the next shot.
		if ( playerLastShotTime >= playerShootInterval ) {
		
			Vector3 directionToLookAt = mousePositionInWorld - laserBoltSpawnPoint.position;
			
			Instantiate( laserBolt, laserBoltSpawnPoint.position, Quaternion.LookRotation( directionToLookAt ));
			
			playerLastShotTime -= playerShootInterval;
		}
	}

	/// <summary>
	/// Called by the enemy tanks. The bolt is rotated so its forward points along direction.
	/// </summary>
	public void CreateEnemyBolt( Vector3 position, Vector3 direction ){
		Instantiate( enemyLaserBolt, position, Quaternion.LookRotation( direction ));

	}

	private void UpdateHealthPercentage() {

		// Maps 0–100 percent onto a bar width of 0–256; full health gives 100 × 2.56 = 256.
		float newValue = persistentGameLogicScript.healthPercentage * 2.56f;

		healthBarGameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, newValue );
	}

	private void UpdateScore() {
		
		scoreText.text = persistentGameLogicScript.score.ToString();
		
	}

	private void UpdateWave() {

		// waveNr counts from zero, so the first wave is shown as "Wave: 1".
		waveText.text = "Wave: " + ( persistentGameLogicScript.waveNr + 1 ).ToString();

	}

	/// <summary>
	/// Only objects already tagged Collectable at Start are counted.
	/// </summary>
	private void PrepareCollectables() {
		GameObject[] collectables = GameObject.FindGameObjectsWithTag("Collectable");
		nosCollectiblesInLevel = collectables.Length;
	}

	/// <summary>
	/// Hides every child of each spawn marker. Spawning only reads the marker's own position and
	/// rotation, so the children aren't needed at runtime.
	/// </summary>
	private void PrepareEnemySpawns() {
		
		listOfEnemySpawnGameObjects = GameObject.FindGameObjectsWithTag("EnemySpawn");
		
		for ( int i = 0 ; i < listOfEnemySpawnGameObjects.Length ; i++ ) {
			for ( int j = 0 ; j < listOfEnemySpawnGameObjects[i].transform.childCount ; j++ ) {
			
				listOfEnemySpawnGameObjects[i].transform.GetChild( j ).gameObject.SetActive( false );

			}
			
		}
	}

	private void HandleRandomEnemySpawn( float deltaTime ) {
	
		// no more spawns
		if ( currentEnemySpawns >= maxEnemySpawns) {
			return;
		}

		enemySpawnCounter += deltaTime;

		// A loop rather than an if, so a long frame can spawn several tanks and catch up, up to
		// the cap.
		while ( enemySpawnCounter >= enemySpawnRate && currentEnemySpawns < maxEnemySpawns ) {

			// get random spawn gameobject
			int randomIndex = Random.Range( 0, listOfEnemySpawnGameObjects.Length );

			Instantiate( enemyTank, listOfEnemySpawnGameObjects[randomIndex].transform.position, listOfEnemySpawnGameObjects[randomIndex].transform.rotation );
		

			// With a rate of 1.0 and 2.3 seconds gathered, two tanks spawn and 0.3 carries over.
			enemySpawnCounter -= enemySpawnRate;
			currentEnemySpawns++;
		}

	}



	/// <summary>
	/// Frees a spawn slot so HandleRandomEnemySpawn can replace the tank.
	/// </summary>
	public void MarkEnemyTankDied( Transform transformAtDeath ){
		Instantiate( explosionEffect, transformAtDeath.position, transformAtDeath.rotation );
		currentEnemySpawns--;
	}

	/// <summary>
	/// Adds one point through the persistent logic, which also flags the HUD. The pickups text is
	/// refreshed here directly, and the count reaching zero ends the level on the next Update.
	/// </summary>
	public void MarkOneCollected( Transform transformAtDeath ) {
		persistentGameLogicScript.ModifyScore( 1 );

		Instantiate( explosionEffect, transformAtDeath.position, transformAtDeath.rotation );

		nosCollectiblesInLevel--;

		UpdateCollected();

	}



	public void MarkImpact( Transform transformAtDeath ){
		Instantiate( explosionEffect, transformAtDeath.position, transformAtDeath.rotation );
	}

	/// <summary>
	/// Shows the well-done image for two seconds. WarpToNextLevel then raises the wave, saves and
	/// loads the next level scene.
	/// </summary>
	private IEnumerator FinishLevel() {

		wellDoneImage.enabled = true;

		yield return new WaitForSeconds( 2.0f );

		persistentGameLogicScript.WarpToNextLevel();
	}

	/// <summary>
	/// Plays seven explosions half a second apart, between 16 and 18 units above the player, about
	/// 3.5 seconds in all. It then records the hiscore before RestartGame zeroes and saves the
	/// score, and returns to Titles.
	/// </summary>
	private IEnumerator FinishGame() {

		gameOverImage.enabled = true;

		Vector3 pos = player.position;
		pos.y += 17.0f;
		Instantiate( explosionEffect, pos, player.rotation );
		yield return new WaitForSeconds( 0.5f );
	
		Vector3 pos2 = player.position;
		pos2.y += 18.0f;
		Instantiate( explosionEffect, pos2, player.rotation );
		yield return new WaitForSeconds( 0.5f );
		
		Vector3 pos3 = player.position;
		pos3.y += 16.0f;
		Instantiate( explosionEffect, pos3, player.rotation );
		yield return new WaitForSeconds( 0.5f );
		
		Vector3 pos4 = player.position;
		pos4.y += 17.0f;
		Instantiate( explosionEffect, pos4, player.rotation );
		yield return new WaitForSeconds( 0.5f );
		
		Vector3 pos5 = player.position;
		pos5.y += 18.0f;
		Instantiate( explosionEffect, pos5, player.rotation );
		yield return new WaitForSeconds( 0.5f );
		
		Vector3 pos6 = player.position;
		pos6.y += 17.0f;
		Instantiate( explosionEffect, pos6, player.rotation );
		yield return new WaitForSeconds( 0.5f );
		
		Vector3 pos7 = player.position;
		pos7.y += 16.0f;
		Instantiate( explosionEffect, pos7, player.rotation );
		yield return new WaitForSeconds( 0.5f );

		persistentGameLogicScript.EvaluateLastGame();

		persistentGameLogicScript.RestartGame();

		persistentGameLogicScript.LoadLevelByName("Titles");

	}

	// and collected GUI
	public void UpdateCollected() {

		// Called both from the HUD refresh and directly after each pickup.
		pickupsText.text = "Pickups: " + nosCollectiblesInLevel.ToString();
	}


	// Documentation URL: https://docs.unity3d.com/ScriptReference/Camera.ScreenPointToRay.html
	private bool CalculateMouseClickPositionInWorld( out Vector3 target ) {
		
		target = Vector3.zero;
		
		Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
		
		RaycastHit hit;
		
		if ( Physics.Raycast( ray, out hit )) {
		
			target = hit.point;
			return true;

		}

		return false;

	
	}

	/// <summary>
	/// Adds 7.5 percent per wave: wave 4 gives 1 + 4 × 0.075 = 1.3. Without persistent logic it
	/// returns a neutral 1.
	/// </summary>
	public float GetCurrentWaveModifier() {

		if ( persistentGameLogicScript == null ) {
			return 1.0f;
		}
		
		return 1.0f + persistentGameLogicScript.waveNr * 0.075f;

	}

	/// <summary>
	/// The transform is the bolt's, so the effect appears where it hit. With health clamped at
	/// zero, seven hits take full health to zero (100 − 6 × 15 = 10, then clamped).
	/// </summary>
	public void RegisterPlayerHitByEnemyBolt( Transform transformAtDeath ){

		Instantiate( explosionEffect, transformAtDeath.position, transformAtDeath.rotation );

		persistentGameLogicScript.ModifyHealth( -15.0f );
	}
}
