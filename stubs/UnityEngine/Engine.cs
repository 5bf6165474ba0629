// Stand-in for the Unity engine: the frame loop, scenes, messages, coroutines, input, time and saves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// What the host calls: it registers the scenes, opens the first one and steps frames.
	/// </summary>
	public static class Engine {

		// Scene builders by name; the host registers them.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		public static string scene;
		public static bool quit;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static string pendingLoad;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public double resumeAt;
		}

		static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static double time;

		// Starts afresh with the named scene, as the host opens its first one.
		public static void Open ( string name ) {
			Remove( g => true );
			routines.Clear();
			contacts.Clear();
			quit = false;
			pendingLoad = null;
			Input.Reset();
			Load( name );
		}

		// Keeps a hierarchy out of the scene as a prefab.
		public static void Prefab ( GameObject prefab ) {
			objects.RemoveAll( g => Up( g, x => x == prefab ) );
		}

		/// <summary>
		/// One frame: Start where due, new contacts, Update, coroutines, destroys, a pending load.
		/// </summary>
		public static void Step ( float deltaTime ) {
			Time.deltaTime = deltaTime;
			time += deltaTime;
			Input.NextFrame();
			// Start comes before the contacts, as in Unity, so a new object is ready for its first one.
			foreach ( Behaviour b in Object.FindObjectsOfType<Behaviour>() ) {
				if ( ! b.started && b.enabled ) {
					b.started = true;
					Send( b, "Start" );
				}
			}
			Contacts();
			foreach ( Behaviour b in Object.FindObjectsOfType<Behaviour>() ) {
				if ( b.started && b.enabled && b.gameObject.activeInHierarchy ) {
					Send( b, "Update" );
				}
			}
			foreach ( Routine routine in routines.ToList() ) {
				if ( time >= routine.resumeAt ) {
					Resume( routine );
				}
			}
			Remove( g => Up( g, x => x.dying ) );
			if ( pendingLoad != null ) {
				string name = pendingLoad;
				pendingLoad = null;
				Load( name );
			}
			// A coroutine stops with its object.
			routines.RemoveAll( r => r.owner.gameObject.destroyed );
		}

		// Every object not kept by DontDestroyOnLoad goes; the scene is built and gets Awake.
		static void Load ( string name ) {
			Remove( g => ! Up( g, x => x.kept ) );
			int first = objects.Count;
			scenes[ name ]();
			scene = name;
			Console.WriteLine( "Loaded scene " + name );
			Awake( objects.Skip( first ).SelectMany( g => g.components ).ToList() );
		}

		static void Remove ( Func<GameObject, bool> gone ) {
			foreach ( GameObject g in objects.Where( gone ) ) {
				g.destroyed = true;
			}
			objects.RemoveAll( g => g.destroyed );
		}

		// True when the object or one of its parents is so.
		static bool Up ( GameObject g, Func<GameObject, bool> test ) {
			return test( g ) || g.transform.parent != null && Up( g.transform.parent.gameObject, test );
		}

		internal static IEnumerable<GameObject> Live () {
			return objects.Where( g => g.activeInHierarchy );
		}

		internal static void Awake ( IEnumerable<Component> components ) {
			foreach ( Behaviour b in components.OfType<Behaviour>() ) {
				if ( b.gameObject.activeInHierarchy ) {
					Send( b, "Awake" );
				}
			}
		}

		// Messages are found by name, private or public.
		static void Send ( Component target, string message, params object[] args ) {
			MethodInfo method = target.GetType().GetMethod( message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
			if ( method != null ) {
				method.Invoke( target, BindingFlags.DoNotWrapExceptions, null, args, null );
			}
		}

		static void SendAll ( GameObject target, string message, object arg ) {
			foreach ( Behaviour b in target.components.OfType<Behaviour>().ToList() ) {
				Send( b, message, arg );
			}
		}

		internal static void StartRoutine ( MonoBehaviour owner, IEnumerator body ) {
			var routine = new Routine { owner = owner, body = body };
			routines.Add( routine );
			Resume( routine );
		}

		static void Resume ( Routine routine ) {
			if ( routine.body.MoveNext() ) {
				var wait = routine.body.Current as WaitForSeconds;
				routine.resumeAt = time + ( wait == null ? 0 : wait.seconds );
			}
			else {
				routines.Remove( routine );
			}
		}

		// Boxes on different objects that start to overlap get OnTriggerEnter or OnCollisionEnter.
		static void Contacts () {
			BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
			var now = new HashSet<(Collider, Collider)>();
			for ( int i = 0 ; i < boxes.Length ; i++ ) {
				for ( int j = i + 1 ; j < boxes.Length ; j++ ) {
					BoxCollider a = boxes[ i ], b = boxes[ j ];
					if ( a.gameObject == b.gameObject || ! a.Overlaps( b ) ) {
						continue;
					}
					now.Add( ( a, b ) );
					if ( contacts.Contains( ( a, b ) ) ) {
						continue;
					}
					if ( a.isTrigger || b.isTrigger ) {
						SendAll( a.gameObject, "OnTriggerEnter", b );
						SendAll( b.gameObject, "OnTriggerEnter", a );
					}
					else {
						SendAll( a.gameObject, "OnCollisionEnter", new Collision( b.gameObject ) );
						SendAll( b.gameObject, "OnCollisionEnter", new Collision( a.gameObject ) );
					}
				}
			}
			contacts = now;
		}
	}

	public static class Time {

		// Seconds since the last frame.
		public static float deltaTime;
	}

	/// <summary>
	/// Buttons, axes and the mouse, as the host sets them.
	/// </summary>
	public static class Input {

		// Screen pixels, origin bottom left.
		public static Vector3 mousePosition;

		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> held = new HashSet<string>(), released = new HashSet<string>(), up = new HashSet<string>();

		public static bool GetButton ( string buttonName ) {
			return held.Contains( buttonName );
		}

		// True in the one frame after a release.
		public static bool GetButtonUp ( string buttonName ) {
			return up.Contains( buttonName );
		}

		public static float GetAxis ( string axisName ) {
			axes.TryGetValue( axisName, out float value );
			return value;
		}

		public static void SetAxis ( string axisName, float value ) {
			axes[ axisName ] = value;
		}

		public static void SetButton ( string buttonName, bool down ) {
			if ( down ) {
				held.Add( buttonName );
			}
			else if ( held.Remove( buttonName ) ) {
				released.Add( buttonName );
			}
		}

		internal static void NextFrame () {
			up = released;
			released = new HashSet<string>();
		}

		internal static void Reset () {
			axes.Clear();
			held.Clear();
			released.Clear();
			up.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class Application {

		// The scene loads at the end of the frame.
		public static void LoadLevel ( string name ) {
			Engine.pendingLoad = name;
		}

		public static void Quit () {
			Engine.quit = true;
		}
	}

	public static class Debug {

		public static void Log ( object message ) {
			Console.WriteLine( message );
		}
	}

	public class WaitForSeconds {

		internal float seconds;

		public WaitForSeconds ( float seconds ) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Saved values, kept in a text file of key=value lines that the next run reads back.
	/// </summary>
	public static class PlayerPrefs {

		static string file = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		// Setting another file reads it anew.
		public static string path {
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, string> Values () {
			if ( values == null ) {
				values = File.Exists( file ) ? File.ReadLines( file ).Select( l => l.Split( '=', 2 ) ).Where( p => p.Length == 2 ).ToDictionary( p => p[ 0 ], p => p[ 1 ] ) : new Dictionary<string, string>();
			}
			return values;
		}

		public static int GetInt ( string key, int defaultValue ) {
			return Values().TryGetValue( key, out string value ) ? int.Parse( value, CultureInfo.InvariantCulture ) : defaultValue;
		}

		public static float GetFloat ( string key, float defaultValue ) {
			return Values().TryGetValue( key, out string value ) ? float.Parse( value, CultureInfo.InvariantCulture ) : defaultValue;
		}

		public static void SetInt ( string key, int value ) {
			Values()[ key ] = value.ToString( CultureInfo.InvariantCulture );
		}

		public static void SetFloat ( string key, float value ) {
			Values()[ key ] = value.ToString( CultureInfo.InvariantCulture );
		}

		public static void Save () {
			File.WriteAllLines( file, Values().Select( p => p.Key + "=" + p.Value ) );
		}
	}
}
