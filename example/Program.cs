// The host's part: opens the first scene, reads one command a line, steps frames and prints the
// screen as text. Usage: dotnet run --project example [-- SCENE] < input.txt
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

Scenes.Register();
// The scene defaults to "Start" and must be a name that Register put in Engine.scenes. Open clears
// all objects, coroutines, contacts and input before building it.
Engine.Open( args.Length > 0 ? args[ 0 ] : "Start" );

string line;
// Quit is checked before each read, so the lines left after a quit are never read.
while ( ! Engine.quit && ( line = Console.ReadLine() ) != null ) {
	// Text after '#' is dropped: "frames 30 # wait" gives ["frames", "30"]. A blank line gives an
	// empty array, whose FirstOrDefault is null.
	string[] word = line.Split( '#' )[ 0 ].Split( ' ', StringSplitOptions.RemoveEmptyEntries );
	switch ( word.FirstOrDefault() ) {
		case null:
			break;
		case "frames":
			// Each frame is 1/30 second, so "frames 30" is one second of game time. The screen is
			// printed once, even for 0 frames.
			for ( int i = int.Parse( word[ 1 ] ) ; i > 0 && ! Engine.quit ; i-- ) {
				Engine.Step( 1 / 30f );
			}
			PrintScreen();
			break;
		case "axis":
			Input.SetAxis( word[ 1 ], Number( word[ 2 ] ) );
			break;
		case "mouse":
			Input.mousePosition = new Vector3( Number( word[ 1 ] ), Number( word[ 2 ] ), 0 );
			break;
		case "hold":
		case "release":
			// A release counts for GetButtonUp in the next frame only if the button was held.
			Input.SetButton( word[ 1 ], word[ 0 ] == "hold" );
			break;
		case "click":
			// Nothing happens when no live object has that name or it has no Button.
			GameObject.Find( word[ 1 ] )?.GetComponent<Button>()?.Click();
			break;
		default:
			Console.WriteLine( "Unknown command: " + line );
			break;
	}
}
if ( Engine.quit ) {
	Console.WriteLine( "Application quit" );
}

static float Number ( string text ) {
	return float.Parse( text, CultureInfo.InvariantCulture );
}

static string Angle ( Transform turning ) {
	return turning.rotation.eulerAngles.y.ToString( "0", CultureInfo.InvariantCulture );
}

// The scene's name, the texts, the health bar, the images shown, the tag counts, the tanks and the player.
static void PrintScreen () {
	Console.WriteLine( "== " + Engine.scene );
	foreach ( Text text in Object.FindObjectsOfType<Text>().Where( t => t.enabled ) ) {
		Console.WriteLine( "   " + text.text );
	}
	// Every live RectTransform is printed as a health bar, with at most one decimal.
	foreach ( RectTransform bar in Object.FindObjectsOfType<RectTransform>() ) {
		Console.WriteLine( "   health bar " + bar.width.ToString( "0.#", CultureInfo.InvariantCulture ) );
	}
	var shown = Object.FindObjectsOfType<Behaviour>().Where( b => b.enabled && ( b is RawImage || b is Image ) ).Select( b => b.gameObject.name );
	Console.WriteLine( "   shown: " + string.Join( ", ", shown ) );
	Console.WriteLine( "   " + string.Join( ", ", new string[] { "Enemy", "Bolt", "EnemyBolt", "Collectable", "Explosion" }.Select( t => t + " " + GameObject.FindGameObjectsWithTag( t ).Length ) ) );
	foreach ( GameObject tank in GameObject.FindGameObjectsWithTag( "Enemy" ) ) {
		// Child 0 is the turret, as the level builds it.
		Console.WriteLine( "   tank " + tank.transform.position + " turret facing " + Angle( tank.transform.GetChild( 0 ) ) );
	}
	GameObject player = GameObject.Find( "PlayerMovementRoot" );
	if ( player != null ) {
		Console.WriteLine( "   player " + player.transform.position + " facing " + Angle( player.transform ) + " " + player.GetComponent<Animator>().state + ", camera " + GameObject.Find( "Main Camera" ).transform.position );
	}
}
