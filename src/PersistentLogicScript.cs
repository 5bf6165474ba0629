/*
 * Keeps wave, score, hiscore and health across scene loads and in PlayerPrefs. Awake keeps this
 * object alive, loads saved values and opens Titles. Level scripts change health and score through
 * it, and it flags the level's HUD for refresh. Progress is saved by RestartGame and
 * WarpToNextLevel, and each wave's scene is picked from LevelVariantNames, cycling.
 */
using UnityEngine;

public class PersistentLogicScript : MonoBehaviour {

	// current wave
	public int waveNr = 0;

	public int score = 0;
	public int hiscore = 0;

	public float healthPercentage;

	public string[] LevelVariantNames;


	void Awake(){

		DontDestroyOnLoad( gameObject );

		LoadGame();

		Application.LoadLevel("Titles");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void RestartGame() {
	
		waveNr = 0;
		score = 0;

		healthPercentage = 100.0f;

		SaveGame();
	}

	public void EvaluateLastGame() {
	
		if ( score > hiscore ) {
			hiscore = score;
		}
	}

	public void LoadGame() {
		waveNr = PlayerPrefs.GetInt( "waveNr", 0 );
		score = PlayerPrefs.GetInt( "score", 0 );
		hiscore = PlayerPrefs.GetInt( "hiscore", 0 );

		healthPercentage = PlayerPrefs.GetFloat( "healthPercentage", 100.0f );
	}

	public void SaveGame() {

		// store new hiscore if applicable before saving
		if ( score > hiscore ) {
			hiscore = score;
		}

		PlayerPrefs.SetInt( "waveNr", waveNr );
		PlayerPrefs.SetInt( "score", score );
		PlayerPrefs.SetInt( "hiscore", hiscore );

		PlayerPrefs.SetFloat( "healthPercentage", healthPercentage );

		PlayerPrefs.Save();
	}

	public void LoadLevelForWave() {

		int index = waveNr;
		// Cycles through the variants: with 3 names, wave 7 gives 7 − 3 − 3 = 1.
		while ( index >= LevelVariantNames.Length ) {
			index -= LevelVariantNames.Length;
		}

		LoadLevelByName( LevelVariantNames[ index ] );

	}
	
	public void LoadLevelByName( string name ) {
		Application.LoadLevel( name );
	}

	public void ExitGame() {
		Application.Quit();
	}

	public void WarpToNextLevel() {
	
		waveNr++;
		// The wave number wraps to 0 after 9999.
		if ( waveNr > 9999 ) {
			waveNr = 0;
		}

		EvaluateLastGame();

		SaveGame();

		LoadLevelForWave();

	}


	public void ModifyHealth(float value ) {
		
		// Health stays within 0–100: 90 + 25 gives 100.
		healthPercentage = Mathf.Clamp( healthPercentage + value, 0.0f, 100.0f );
	
		MarkUpdateUI();
	}

	public void ModifyScore( int value ) {
		
		score += value;
		
		// The score wraps to 0 once it exceeds 9999999.
		if ( score > 9999999 ) {
			score = 0;
		}

		MarkUpdateUI();
	}

	/// <summary>
	/// Looks up the level's game logic by name on each call. In scenes without it, this does
	/// nothing.
	/// </summary>
	public void MarkUpdateUI(){
		GameObject gameLogicAnchor = GameObject.Find("GameLogicAnchor");
		if ( gameLogicAnchor != null ) {
			
			GameLogicScript gameLogicScript = gameLogicAnchor.GetComponent<GameLogicScript>();
			if ( gameLogicScript != null ) {
				gameLogicScript.doGuiUpdate = true;
			}
		}
	}


}
