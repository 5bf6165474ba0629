/*
 * Checks the title flow from a test's own save: Start leads to Titles showing the saved hiscore,
 * the menu buttons open a level or end the program, and a scene opened directly still ends at
 * Titles.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The Start scene, the title menu's buttons, and a scene opened directly.
/// </summary>
public class TitleTests {

	[Fact]
	public void StartOpensTitlesWithTheSavedHiscore () {
		Play.Open( "Start", "hiscore=42" );
		// Two frames are enough for Start to hand over to Titles.
		Play.Frames( 2 );
		Assert.Equal( "Titles", Engine.scene );
		Assert.Equal( "Hiscore: 42", Play.Text( "HiscoreText" ) );
	}

	[Fact]
	public void NewGameSavesAFreshGameAndOpensLevel1 () {
		Play.Enter( "StartButton", "waveNr=3 score=7 hiscore=9 healthPercentage=40" );
		Assert.Equal( "Level1", Engine.scene );
		Assert.Equal( "Wave: 1", Play.Text( "WaveText" ) );
		// A new game resets wave, score and health but keeps the hiscore of 9.
		Assert.Equal( new float[] { 0, 0, 9, 100 }, new float[] { Play.Saved( "waveNr" ), Play.Saved( "score" ), Play.Saved( "hiscore" ), Play.Saved( "healthPercentage" ) } );
	}

	[Fact]
	public void ContinueOpensTheSavedWavesVariant () {
		Play.Enter( "ContinueButton", "waveNr=3 score=7 healthPercentage=40" );
		Assert.Equal( "Level2", Engine.scene );
		Assert.Equal( "Wave: 4", Play.Text( "WaveText" ) );
		Assert.Equal( "7", Play.Text( "ScoreText" ) );
		// 102.4 is 40 percent of the full bar width of 256.
		Assert.Equal( 102.4f, GameObject.Find( "HealthBarFG" ).GetComponent<RectTransform>().width, 3 );
	}

	[Fact]
	public void QuitEndsTheProgram () {
		Play.Open( "Start" );
		Play.Frames( 2 );
		Play.Click( "QuitButton" );
		Assert.True( Engine.quit );
	}

	[Theory]
	[InlineData( "Level1" )]
	[InlineData( "Titles" )]
	public void SceneOpenedDirectlyGoesThroughStartToTitles ( string scene ) {
		Play.Open( scene, "hiscore=5" );
		Play.Frames( 3 );
		Assert.Equal( "Titles", Engine.scene );
		Assert.Equal( "Hiscore: 5", Play.Text( "HiscoreText" ) );
	}
}
