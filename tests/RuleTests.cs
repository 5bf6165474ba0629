using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules that level play rests on.
/// </summary>
public class RuleTests {

	[Fact]
	public void WaveModifierScalesBoltSpeedFireIntervalAndRange () {
		// Wave 4 gives 1.3: bolts fly 19.5 a second, tanks fire every 0.77 s up to 32.5 away.
		var logic = Play.Enter( "ContinueButton", "waveNr=4" );
		logic.CreateEnemyBolt( new Vector3( 0, 30, 0 ), new Vector3( 1, 0, 0 ) );
		Play.Frames( 1 );
		Transform bolt = GameObject.Find( "EnemyBolt" ).transform;
		float start = bolt.position.x;
		Play.Frames( 30 );
		Assert.Equal( 19.5f, bolt.position.x - start, 2 );
		Object.Destroy( bolt.gameObject );
		// 30 away with the raised aim: out of range at wave 0, in range at wave 4.
		Object.Instantiate( logic.enemyTank, new Vector3( 0, 0, 29.4f ), Quaternion.identity );
		Play.Frames( 1 );
		Assert.Equal( 1, Play.Count( "EnemyBolt" ) );
		Play.Frames( 23 );
		Assert.Equal( 1, Play.Count( "EnemyBolt" ) );
		Play.Frames( 1 );
		Assert.Equal( 2, Play.Count( "EnemyBolt" ) );
	}

	[Fact]
	public void HealthStaysWithin0And100 () {
		Play.Open( "Start" );
		PersistentLogicScript persistent = Play.Persistent();
		persistent.ModifyHealth( 30 );
		Assert.Equal( 100, persistent.healthPercentage );
		persistent.ModifyHealth( -130 );
		Assert.Equal( 0, persistent.healthPercentage );
	}

	[Fact]
	public void WavesCycleThroughTheVariantsAndWrapAfter9999 () {
		Play.Open( "Start", "waveNr=3" );
		Play.Frames( 1 );
		Play.Persistent().WarpToNextLevel();
		Play.Frames( 2 );
		Assert.Equal( "Level1", Engine.scene );
		Assert.Equal( "Wave: 5", Play.Text( "WaveText" ) );
		Play.Persistent().waveNr = 9999;
		Play.Persistent().WarpToNextLevel();
		Play.Frames( 1 );
		Assert.Equal( "Level1", Engine.scene );
		Assert.Equal( 0, Play.Saved( "waveNr" ) );
	}

	[Fact]
	public void EnemySpawnsStopAtTheCap () {
		var logic = Play.Enter( "StartButton" );
		logic.maxEnemySpawns = 2;
		logic.enemySpawnRate = 0.1f;
		Play.Frames( 30 );
		Assert.Equal( 2, Play.Count( "Enemy" ) );
	}

	[Fact]
	public void TheShotTimerKeepsASteadyRate () {
		// With 0.35 s frames, subtracting the interval gives 6 shots in 2.8 s; resetting it would give 4.
		Play.Enter( "StartButton" );
		Input.mousePosition = new Vector3( 400, 531, 0 );
		Input.SetButton( "Fire1", true );
		for ( int i = 0 ; i < 8 ; i++ ) {
			Engine.Step( 0.35f );
		}
		Assert.Equal( 6, Play.Count( "Bolt" ) );
	}
}
