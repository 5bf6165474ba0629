/*
 * Builds each scene from new GameObjects, which register themselves in Engine.objects as they are
 * made. Register maps scene names to builders, and Engine.Load runs a builder and then sends Awake
 * to the components it added. BuildLevel also builds the bolt, tank and explosion prefabs and
 * stores them on the level's logic object. Engine.Prefab then takes them out of the scene, so they
 * are found and updated only as copies made by Object.Instantiate.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's scenes and prefabs, built from plain boxes with the project's scripts on them and
/// their public fields set the way the editor would set them.
/// </summary>
public static class Scenes {

	public static void Register () {
		Engine.scenes[ "Start" ] = BuildStart;
		Engine.scenes[ "Titles" ] = BuildTitles;
		Engine.scenes[ "Level1" ] = () => BuildLevel( 1 );
		// Level2 passes -1, which flips the x of the spawn points and pickups: the first spawn at
		// (45, 0, 45) becomes (-45, 0, 45).
		Engine.scenes[ "Level2" ] = () => BuildLevel( -1 );
	}

	static void BuildStart () {
		Make<PersistentLogicScript>( "PersistentLogicAnchor" ).LevelVariantNames = new string[] { "Level1", "Level2" };
	}

	static void BuildTitles () {
		var menu = Make<TitleMenuLogicScript>( "TitleMenuLogic" );
		menu.hiscoreText = Make<Text>( "HiscoreText" );
		Make<Button>( "StartButton" ).onClick = menu.OnClickStartButton;
		// The handler's name is used as the menu script declares it.
		Make<Button>( "ContinueButton" ).onClick = menu.OnClickConitnueButton;
		Make<Button>( "QuitButton" ).onClick = menu.OnClickQuitButton;
	}

	// Level1 and Level2: the same level, with its pickups and spawn points mirrored (side = 1 or -1).
	static void BuildLevel ( float side ) {
		var logic = Make<GameLogicScript>( "GameLogicAnchor" );
		logic.enemySpawnRate = 3.0f;
		logic.maxEnemySpawns = 5;

		var camera = Make<Camera>( "Main Camera" );
		// Camera.main looks the camera up by this tag, so without the tag the main camera is not
		// found.
		camera.gameObject.tag = "MainCamera";
		camera.transform.localPosition = new Vector3( 0, 60, -40 );
		// At 56.3 degrees down from (0, 60, -40), the view points at the world origin, since 60
		// over 40 is tan 56.3.
		camera.transform.localRotation = Quaternion.Euler( new Vector3( 56.3f, 0, 0 ) );

		// The player stands 12 high, the gun at half height.
		logic.playerAnimator = Make<Animator>( "PlayerMovementRoot" );
		GameObject player = logic.playerAnimator.gameObject;
		player.tag = "Player";
		player.AddComponent<HandlePlayerHit>();
		// Both boxes span heights 0 to 12. The trigger box is 5 wide against the solid box's 4, so
		// a box that only grazes the player meets the trigger alone.
		Box( player, new Vector3( 0, 6, 0 ), new Vector3( 4, 12, 4 ), false );
		Box( player, new Vector3( 0, 6, 0 ), new Vector3( 5, 12, 5 ), true );
		logic.player = player.transform;
		// Three units ahead, a 0.5 bolt spans 2.75 to 3.25, just clear of the trigger box's 2.5
		// half width.
		logic.laserBoltSpawnPoint = Child( player, "LaserBoltSpawnPoint", new Vector3( 0, 6, 3 ) );

		Make<RectTransform>( "HealthBarFG" ).width = 256;
		Make<Text>( "ScoreText" );
		Make<Text>( "WaveText" );
		Make<Text>( "PickupsText" );
		foreach ( string name in new string[] { "WellDoneImage", "PausedImage", "GameOverImage" } ) {
			// Disabled images are left out of the "shown" line that the host prints.
			Make<RawImage>( name ).enabled = false;
		}
		var quitImage = Make<Image>( "QuitButton" );
		quitImage.enabled = false;
		var quit = quitImage.gameObject.AddComponent<Button>();
		// While not interactable, a "click QuitButton" command runs nothing.
		quit.interactable = false;
		quit.onClick = logic.OnClickQuitButton;

		// Centred at -0.5 with height 1, the ground's top is at y 0 and spans -60 to 60 on x and
		// z.
		Box( new GameObject( "Ground" ), new Vector3( 0, -0.5f, 0 ), new Vector3( 120, 1, 120 ), false );

		foreach ( Vector3 at in new Vector3[] { new Vector3( 45 * side, 0, 45 ), new Vector3( -45 * side, 0, 30 ), new Vector3( 0, 0, -45 ) } ) {
			var spawn = new GameObject( "EnemySpawn" ) { tag = "EnemySpawn" };
			spawn.transform.localPosition = at;
			// The marker box spans heights 0 to 1, resting on the ground.
			Box( Child( spawn, "SpawnMarker", Vector3.zero ).gameObject, new Vector3( 0, 0.5f, 0 ), new Vector3( 4, 1, 4 ), false );
		}

		foreach ( Vector3 at in new Vector3[] { new Vector3( 20 * side, 1.5f, 20 ), new Vector3( -25 * side, 1.5f, -10 ), new Vector3( 5 * side, 1.5f, 35 ) } ) {
			var collectable = Pickup( Make<PlayerCollectablePickup>( "Collectable" ), at );
			collectable.tag = "Collectable";
			collectable.AddComponent<RotateY>();
		}
		// At 1.5 high, a 3-unit box spans 0 to 3, so the pickup rests on the ground.
		Pickup( Make<Player25pcHealthPickup>( "HealthPickup" ), new Vector3( -20 * side, 1.5f, 10 ) ).AddComponent<RotateZ>();
		Pickup( Make<PlayerPickup>( "BonusCrate" ), new Vector3( 30 * side, 1.5f, -5 ) ).AddComponent<NegRotateZ>();

		// Prefabs
		logic.laserBolt = Bolt( "Bolt" );
		logic.laserBolt.AddComponent<DieOnAnyCollisionExceptPlayerScript>();
		logic.enemyLaserBolt = Bolt( "EnemyBolt" );
		logic.enemyLaserBolt.AddComponent<DieOnAnyCollisionExceptEnemyScript>();

		var tank = Make<HandleEnemyTank>( "EnemyTank" );
		tank.gameObject.tag = "Enemy";
		tank.turret = Child( tank.gameObject, "Turret", new Vector3( 0, 2, 0 ) );
		tank.turretShotSpawn = Child( tank.turret.gameObject, "TurretShotSpawn", new Vector3( 0, 0, 2 ) );
		// At 8 units a second and 1/30-second frames, the tank moves about 0.27 per frame.
		tank.gameObject.AddComponent<NavMeshAgent>().speed = 8;
		// Boxes of one size, so a bolt meets both at once: the tank dies and the bolt leaves an impact.
		Box( tank.gameObject, new Vector3( 0, 1.5f, 0 ), new Vector3( 5, 3, 6 ), false );
		Box( tank.gameObject, new Vector3( 0, 1.5f, 0 ), new Vector3( 5, 3, 6 ), true );
		// From here the tank and its turret children are no longer live, yet the fields set above
		// still point at them.
		Engine.Prefab( tank.gameObject );
		logic.enemyTank = tank.gameObject;

		var explosion = Make<AgeAndDieScript>( "Explosion" );
		explosion.timetoLive = 1;
		explosion.gameObject.tag = "Explosion";
		Engine.Prefab( explosion.gameObject );
		logic.explosionEffect = explosion.gameObject;
	}

	static GameObject Bolt ( string tag ) {
		var bolt = new GameObject( tag ) { tag = tag };
		bolt.AddComponent<FlyForwardScript>();
		bolt.AddComponent<AgeAndDieScript>();
		Box( bolt, Vector3.zero, new Vector3( 0.5f, 0.5f, 0.5f ), false );
		// Every component is added before Prefab, because Instantiate copies only the components
		// that are present.
		Engine.Prefab( bolt );
		return bolt;
	}

	static GameObject Pickup ( Component pickup, Vector3 at ) {
		pickup.transform.localPosition = at;
		// Solid, so that only the player's trigger box picks it up, once.
		Box( pickup.gameObject, Vector3.zero, new Vector3( 3, 3, 3 ), false );
		return pickup.gameObject;
	}

	static T Make<T> ( string name ) where T : Component, new() {
		// The GameObject constructor adds the object to Engine.objects, so it belongs to the scene
		// being built.
		return new GameObject( name ).AddComponent<T>();
	}

	static Transform Child ( GameObject parent, string name, Vector3 at ) {
		var child = new GameObject( name ).transform;
		// SetParent keeps the local position, so at is measured from the parent.
		child.SetParent( parent.transform );
		child.localPosition = at;
		return child;
	}

	static void Box ( GameObject owner, Vector3 center, Vector3 size, bool trigger ) {
		// Each call adds one more BoxCollider; boxes on the same object never get contacts with
		// each other.
		var box = owner.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
	}
}
