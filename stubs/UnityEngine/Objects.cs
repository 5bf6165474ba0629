// Stand-in for the Unity engine: the object model (objects, components, behaviours, transforms).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Base of everything the scene holds; creates and destroys GameObjects.
	/// </summary>
	public class Object {

		public string name;

		/// <summary>
		/// Clones the hierarchy with its components and their public fields; references into the
		/// original hierarchy point to the clone's counterparts. The clone gets Awake at once.
		/// </summary>
		public static GameObject Instantiate ( GameObject original, Vector3 position, Quaternion rotation ) {
			var map = new Dictionary<Object, Object>();
			GameObject clone = Clone( original, null, map );
			foreach ( var pair in map.Where( p => p.Key is Component ) ) {
				foreach ( FieldInfo field in pair.Key.GetType().GetFields( BindingFlags.Public | BindingFlags.Instance ) ) {
					object value = field.GetValue( pair.Key );
					field.SetValue( pair.Value, value is Object inside && map.ContainsKey( inside ) ? map[ inside ] : value );
				}
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Awake( map.Values.OfType<Component>() );
			return clone;
		}

		static GameObject Clone ( GameObject original, Transform parent, Dictionary<Object, Object> map ) {
			var clone = new GameObject( original.name ) { tag = original.tag, active = original.active };
			map[ original ] = clone;
			map[ original.transform ] = clone.transform;
			foreach ( Component component in original.components.Skip( 1 ) ) {
				map[ component ] = clone.Add( (Component) Activator.CreateInstance( component.GetType() ) );
			}
			if ( parent != null ) {
				clone.transform.SetParent( parent );
			}
			foreach ( Transform child in original.transform.children ) {
				Clone( child.gameObject, clone.transform, map );
			}
			return clone;
		}

		// Takes effect at the end of the frame.
		public static void Destroy ( GameObject obj ) {
			obj.dying = true;
		}

		public static void DontDestroyOnLoad ( GameObject target ) {
			target.kept = true;
		}

		/// <summary>
		/// The components of a type on the active objects.
		/// </summary>
		public static T[] FindObjectsOfType<T> () where T : Component {
			return Engine.Live().SelectMany( g => g.components ).OfType<T>().ToArray();
		}
	}

	/// <summary>
	/// An object in the scene: a name, a tag, a transform and components.
	/// </summary>
	public class GameObject : Object {

		public string tag = "Untagged";

		public Transform transform { get; private set; }

		internal List<Component> components = new List<Component>();
		internal bool active = true, kept, dying, destroyed;

		public GameObject ( string name ) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add( this );
		}

		public bool activeInHierarchy {
			get { return active && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); }
		}

		public void SetActive ( bool value ) {
			active = value;
		}

		public T GetComponent<T> () where T : Component {
			return (T) components.Find( c => c is T );
		}

		public T AddComponent<T> () where T : Component, new() {
			return (T) Add( new T() );
		}

		internal Component Add ( Component component ) {
			component.gameObject = this;
			components.Add( component );
			return component;
		}

		public static GameObject Find ( string name ) {
			return Engine.Live().FirstOrDefault( g => g.name == name );
		}

		public static GameObject[] FindGameObjectsWithTag ( string tag ) {
			return Engine.Live().Where( g => g.tag == tag ).ToArray();
		}
	}

	/// <summary>
	/// A part of a GameObject.
	/// </summary>
	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	/// <summary>
	/// A component that can be enabled; enabled ones on active objects get Start and Update.
	/// </summary>
	public class Behaviour : Component {

		public bool enabled = true;

		internal bool started;
	}

	/// <summary>
	/// Base of the game's scripts.
	/// </summary>
	public class MonoBehaviour : Behaviour {

		// Runs to the first yield at once, then resumes after each WaitForSeconds.
		public void StartCoroutine ( IEnumerator routine ) {
			Engine.StartRoutine( this, routine );
		}
	}

	/// <summary>
	/// Position and rotation of a GameObject, in the world and under its parent.
	/// </summary>
	public class Transform : Component {

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		internal Transform parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse( parent.rotation ) * ( value - parent.position ); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse( parent.rotation ) * value; }
		}

		public Vector3 forward {
			get { return rotation * new Vector3( 0, 0, 1 ); }
		}

		public Vector3 right {
			get { return rotation * new Vector3( 1, 0, 0 ); }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild ( int index ) {
			return children[ index ];
		}

		// For the host: the local position and rotation stay as they are, now under the parent.
		public void SetParent ( Transform parent ) {
			this.parent = parent;
			parent.children.Add( this );
		}
	}
}
