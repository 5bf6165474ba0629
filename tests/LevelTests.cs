/*
 * Drives whole levels frame by frame through the Play helpers and checks what the player sees:
 * movement, shooting, enemy spawning and chasing, damage, pickups, pausing and game over. Each
 * test starts from its own save through Play.Enter or Play.Open. It then sets Input axes, buttons
 * and the mouse position, advances time in frames of 1/30 s, and reads back positions, tag counts,
 * UI text and saved values. Input and Engine are static and shared, so each test sets every input
 * it relies on.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Level play in the example's levels.
/// </summary>
public class LevelTests {

	// Screen points: the ground 55 ahead of the player, and above the ground's far edge.
	static readonly Vector3 farAhead = new Vector3( 400, 531, 0 ), offTheGround = new Vector3( 400, 590, 0 );

	[Fact]
	public void AxesMoveThePlayerTheCameraFollowsAndItTurnsTowardTheMouse () {
		var logic = Play.Enter( "StartButton" );
		Input.mousePosition = new Vector3( 700, 300, 0 );
		Input.SetAxis( "Horizontal", 1 );
		Input.SetAxis( "Vertical", 1 );
		// Fifteen frames of 1/30 s make half a second; 12.4 on each axis is a diagonal of about
		// 17.5, which is 35 times 0.5.
		Play.Frames( 15 );
		// Half a second at 35 a second, no faster on the diagonal.
		Assert.Equal( "(12.4, 0.0, 12.4)", logic.player.position.ToString() );
		// The camera keeps a fixed offset of 60 up and 40 behind the player.
		Assert.Equal( "(0.0, 60.0, -40.0)", ( GameObject.Find( "Main Camera" ).transform.position - logic.player.position ).ToString() );
		Assert.Equal( "(1.0, 0.0, 0.0)", logic.player.forward.ToString() );
		Assert.Equal( "walk", logic.playerAnimator.state );
		Input.SetAxis( "Horizontal", 0 );
		Input.SetAxis( "Vertical", 0 );
		// One frame with both axes at zero is enough for the animator to return to idle.
		Play.Frames( 1 );
		Assert.Equal( "idle", logic.playerAnimator.state );
	}

	[Fact]
	public void Fire1ShootsTowardTheMousePointAndBoltsDieAfterTheirLifetime () {
		Play.Enter( "StartButton" );
		Input.SetButton( "Fire1", true );
		Input.mousePosition = offTheGround;
		// With the pointer above the ground's far edge, holding Fire1 for 5 frames fires nothing.
		Play.Frames( 5 );
		Assert.Equal( 0, Play.Count( "Bolt" ) );
		Input.mousePosition = farAhead;
		GameObject first = Play.WaitFor( "Bolt" );
		Assert.Equal( "(0.0, -0.1, 1.0)", first.transform.forward.ToString() );
		Input.SetButton( "Fire1", false );
		// The bolt is still present 89 frames after it appeared and gone 91 frames after, so it
		// lives about 90 frames, or 3 seconds.
		Play.Frames( 89 );
		Assert.Same( first, GameObject.Find( "Bolt" ) );
		Play.Frames( 2 );
		Assert.Null( GameObject.Find( "Bolt" ) );
		// A bolt that expires leaves no explosion.
		Assert.Equal( 0, Play.Count( "Explosion" ) );
	}

	[Fact]
	public void EnemiesSpawnAtTheSpawnPointsAtTheSpawnRate () {
		Play.Enter( "StartButton" );
		Assert.Null( GameObject.Find( "SpawnMarker" ) );
		// After 85 frames, about 2.8 s, there is still no tank; WaitFor then steps until the first
		// one appears.
		Play.Frames( 85 );
		Assert.Equal( 0, Play.Count( "Enemy" ) );
		Vector3 tank = Play.WaitFor( "Enemy" ).transform.position;
		// The tank must start within 0.01 of some object tagged EnemySpawn.
		Assert.Contains( GameObject.FindGameObjectsWithTag( "EnemySpawn" ), spawn => Vector3.Magnitude( spawn.transform.position - tank ) < 0.01f );
	}

	[Fact]
	public void ATankChasesTurnsItsTurretFiresInRangeAndStopsWhilePaused () {
		var logic = Play.Enter( "StartButton" );
		Transform tank = Play.WaitFor( "Enemy" ).transform;
		float distance = Vector3.Magnitude( tank.position );
		Play.Frames( 15 );
		// In half a second the tank comes about 4 units nearer the origin, checked to one decimal
		// place.
		Assert.Equal( distance - 4, Vector3.Magnitude( tank.position ), 1 );
		// The turret, the tank's first child, aims at a point 6 above the player.
		Vector3 aim = logic.player.position - tank.position + new Vector3( 0, 6, 0 );
		aim.Normalize();
		Assert.Equal( aim.ToString(), tank.GetChild( 0 ).forward.ToString() );
		// Press takes two frames, one held and one released, so the pause is already on before
		// stopped is read.
		Play.Press( "Cancel" );
		Vector3 stopped = tank.position;
		Play.Frames( 10 );
		Assert.Equal( stopped, tank.position );
		Play.Press( "Cancel" );
		// The second Press unpauses the game, and its two frames already move the tank.
		Assert.NotEqual( stopped, tank.position );
		Play.WaitFor( "EnemyBolt" );
		// The first enemy bolt appears once this distance is between 20 and 25.
		Assert.InRange( Vector3.Magnitude( tank.position - logic.player.position + new Vector3( 0, 6, 0 ) ), 20, 25 );
	}

	[Fact]
	public void APlayerBoltDestroysATankWithAnExplosionAndLeavesAnImpact () {
		var logic = Play.Enter( "StartButton" );
		Transform tank = Play.WaitFor( "Enemy" ).transform;
		Vector3 toTank = tank.position - logic.player.position;
		toTank.Normalize();
		// The bolt starts 6 units short of the tank on the line from the player, 1.5 up and facing
		// the tank, so it hits within the 6 frames.
		Object.Instantiate( logic.laserBolt, tank.position - toTank * 6 + new Vector3( 0, 1.5f, 0 ), Quaternion.LookRotation( toTank ) );
		Play.Frames( 6 );
		Assert.Equal( 0, Play.Count( "Enemy" ) );
		Assert.Equal( 0, Play.Count( "Bolt" ) );
		// The explosion and the impact are both counted under the Explosion tag.
		Assert.Equal( 2, Play.Count( "Explosion" ) );
	}

	[Fact]
	public void AnEnemyBoltTakes15HealthAndTheBarShrinks () {
		var logic = Play.Enter( "StartButton" );
		// The bolt starts 10 ahead at a height of 6 and flies back toward the player.
		logic.CreateEnemyBolt( new Vector3( 0, 6, 10 ), new Vector3( 0, 0, -1 ) );
		Play.Frames( 20 );
		Assert.Equal( 85, Play.Persistent().healthPercentage );
		// 217.6 is 85 percent of a full bar width of 256, checked to three decimals.
		Assert.Equal( 217.6f, GameObject.Find( "HealthBarFG" ).GetComponent<RectTransform>().width, 3 );
		Assert.Equal( 0, Play.Count( "EnemyBolt" ) );
	}

	[Fact]
	public void CollectablesCountDownAndTheLastOpensTheNextWave () {
		var logic = Play.Enter( "StartButton" );
		int left = 3;
		foreach ( GameObject collectable in GameObject.FindGameObjectsWithTag( "Collectable" ) ) {
			logic.player.position = collectable.transform.position;
			Play.Frames( 1 );
			// Each pickup takes one frame and lowers the count to 2, then 1, then 0.
			Assert.Equal( "Pickups: " + --left, Play.Text( "PickupsText" ) );
		}
		Assert.Equal( 3, Play.Persistent().score );
		Play.Frames( 1 );
		Assert.True( Play.Shown( "WellDoneImage" ) );
		// The scene changes between 59 and 61 frames after the banner, about 2 seconds.
		Play.Frames( 58 );
		Assert.Equal( "Level1", Engine.scene );
		Play.Frames( 3 );
		Assert.Equal( "Level2", Engine.scene );
		// The label shows waveNr plus one.
		Assert.Equal( "Wave: 2", Play.Text( "WaveText" ) );
		// The save holds waveNr 1 and a hiscore raised to match the score of 3.
		Assert.Equal( new float[] { 1, 3, 3 }, new float[] { Play.Saved( "waveNr" ), Play.Saved( "score" ), Play.Saved( "hiscore" ) } );
	}

	[Fact]
	public void TheHealthPickupHealsUpTo100AndThePlainPickupLogsItsName () {
		var logic = Play.Enter( "ContinueButton", "healthPercentage=90" );
		logic.player.position = GameObject.Find( "HealthPickup" ).transform.position;
		// Starting from 90, the pickup stops at 100.
		Play.Frames( 2 );
		Assert.Equal( 100, Play.Persistent().healthPercentage );
		Assert.Null( GameObject.Find( "HealthPickup" ) );
		var output = new StringWriter();
		TextWriter console = System.Console.Out;
		// Console output is captured to read the pickup's log line and is restored before the
		// assertion.
		System.Console.SetOut( output );
		logic.player.position = GameObject.Find( "BonusCrate" ).transform.position;
		Play.Frames( 1 );
		System.Console.SetOut( console );
		Assert.Equal( "Picked up: BonusCrate", output.ToString().Trim() );
	}

	[Fact]
	public void CancelPausesFreezesPlayAndTheQuitButtonWorksOnlyWhilePaused () {
		Play.Enter( "StartButton" );
		Input.mousePosition = farAhead;
		Input.SetButton( "Fire1", true );
		Transform bolt = Play.WaitFor( "Bolt" ).transform;
		Input.SetButton( "Fire1", false );
		// Quit does nothing before pausing, as the scene check below confirms.
		Play.Click( "QuitButton" );
		Play.Press( "Cancel" );
		Assert.Equal( "Level1", Engine.scene );
		Assert.True( Play.Shown( "PausedImage" ) && Play.Shown( "QuitButton" ) );
		Vector3 frozen = bolt.position;
		Play.Frames( 10 );
		Assert.Equal( frozen, bolt.position );
		Play.Press( "Cancel" );
		Assert.False( Play.Shown( "PausedImage" ) || Play.Shown( "QuitButton" ) );
		Assert.NotEqual( frozen, bolt.position );
		// Pausing again makes the Quit button work, and one frame later Titles is open.
		Play.Press( "Cancel" );
		Play.Click( "QuitButton" );
		Play.Frames( 1 );
		Assert.Equal( "Titles", Engine.scene );
	}

	[Fact]
	public void GameOverShowsSevenExplosionsKeepsTheHiscoreAndResetsTheSave () {
		Play.Enter( "ContinueButton", "waveNr=1 score=12 hiscore=5" );
		// Taking 100 drops health to 0, which shows game over on the next frame.
		Play.Persistent().ModifyHealth( -100 );
		Play.Frames( 1 );
		Assert.True( Play.Shown( "GameOverImage" ) );
		var explosions = new HashSet<GameObject>();
		// Explosions linger across frames, so a set counts each one only once; the loop stops when
		// the scene leaves Level2 or after 200 frames.
		for ( int i = 0 ; i < 200 && Engine.scene == "Level2" ; i++ ) {
			explosions.UnionWith( GameObject.FindGameObjectsWithTag( "Explosion" ) );
			Play.Frames( 1 );
		}
		Assert.Equal( 7, explosions.Count );
		Assert.Equal( "Titles", Engine.scene );
		// The save resets wave, score and health, while the hiscore takes the final score of 12
		// over the saved 5.
		Assert.Equal( new float[] { 0, 0, 12, 100 }, new float[] { Play.Saved( "waveNr" ), Play.Saved( "score" ), Play.Saved( "hiscore" ), Play.Saved( "healthPercentage" ) } );
	}
}
