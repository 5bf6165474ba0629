using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the example's scenes as its host does, with a save file of the test's own.
/// </summary>
static class Play {

	public static void Open ( string scene, string save = "" ) {
		PlayerPrefs.path = Path.GetTempFileName();
		File.WriteAllText( PlayerPrefs.path, save.Replace( ' ', '\n' ) );
		Scenes.Register();
		Engine.Open( scene );
	}

	// From Start through Titles, clicks the button and runs into the level that it opens.
	public static GameLogicScript Enter ( string button, string save = "" ) {
		Open( "Start", save );
		Frames( 2 );
		Click( button );
		Frames( 2 );
		return GameObject.Find( "GameLogicAnchor" ).GetComponent<GameLogicScript>();
	}

	public static void Frames ( int count ) {
		for ( int i = 0 ; i < count ; i++ ) {
			Engine.Step( 1 / 30f );
		}
	}

	// Holds a button for a frame, then releases it for one.
	public static void Press ( string button ) {
		Input.SetButton( button, true );
		Frames( 1 );
		Input.SetButton( button, false );
		Frames( 1 );
	}

	// Steps until an object with the tag shows up.
	public static GameObject WaitFor ( string tag ) {
		for ( int i = 0 ; i < 300 && Count( tag ) == 0 ; i++ ) {
			Frames( 1 );
		}
		return GameObject.FindGameObjectsWithTag( tag )[ 0 ];
	}

	public static int Count ( string tag ) {
		return GameObject.FindGameObjectsWithTag( tag ).Length;
	}

	public static PersistentLogicScript Persistent () {
		return GameObject.Find( "PersistentLogicAnchor" ).GetComponent<PersistentLogicScript>();
	}

	public static bool Shown ( string name ) {
		return GameObject.Find( name ).GetComponent<Behaviour>().enabled;
	}

	public static void Click ( string button ) {
		GameObject.Find( button ).GetComponent<Button>().Click();
	}

	public static string Text ( string name ) {
		return GameObject.Find( name ).GetComponent<Text>().text;
	}

	// What the save file holds, read back from disk.
	public static float Saved ( string key ) {
		PlayerPrefs.path = PlayerPrefs.path;
		return PlayerPrefs.GetFloat( key, -1 );
	}
}
