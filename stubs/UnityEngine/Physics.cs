// Stand-in for the Unity engine: box colliders, raycasts and the camera's mouse ray.
using System;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine {

	public class Collider : Component {

		// A trigger sends OnTriggerEnter instead of OnCollisionEnter.
		public bool isTrigger;
	}

	/// <summary>
	/// An axis-aligned box at the object's position.
	/// </summary>
	public class BoxCollider : Collider {

		public Vector3 center;
		public Vector3 size = new Vector3( 1, 1, 1 );

		internal N.Vector3 min {
			get { return ( transform.position + center - size * 0.5f ).n; }
		}

		internal N.Vector3 max {
			get { return ( transform.position + center + size * 0.5f ).n; }
		}

		internal bool Overlaps ( BoxCollider other ) {
			N.Vector3 gap = N.Vector3.Max( min - other.max, other.min - max );
			return gap.X < 0 && gap.Y < 0 && gap.Z < 0;
		}
	}

	public class Collision {

		// The other object.
		public GameObject gameObject { get; }

		public Collision ( GameObject gameObject ) {
			this.gameObject = gameObject;
		}
	}

	public struct Ray {

		public Vector3 origin, direction;

		public Ray ( Vector3 origin, Vector3 direction ) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {

		public Vector3 point;
	}

	public static class Physics {

		// Hits the nearest box on an active object.
		public static bool Raycast ( Ray ray, out RaycastHit hitInfo ) {
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			N.Vector3 origin = ray.origin.n, direction = ray.direction.n;
			foreach ( BoxCollider box in Object.FindObjectsOfType<BoxCollider>() ) {
				N.Vector3 a = ( box.min - origin ) / direction, b = ( box.max - origin ) / direction;
				N.Vector3 enter = N.Vector3.Min( a, b ), leave = N.Vector3.Max( a, b );
				float near = Math.Max( Math.Max( enter.X, enter.Y ), Math.Max( enter.Z, 0 ) );
				float far = Math.Min( Math.Min( leave.X, leave.Y ), leave.Z );
				if ( near <= far && near < nearest ) {
					nearest = near;
					hitInfo.point = ray.origin + ray.direction * near;
				}
			}
			return nearest < float.MaxValue;
		}
	}

	/// <summary>
	/// A perspective camera: 60 degree vertical view on an 800x600 screen.
	/// </summary>
	public class Camera : Behaviour {

		// The camera tagged "MainCamera".
		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag( "MainCamera" ).Select( g => g.GetComponent<Camera>() ).FirstOrDefault(); }
		}

		public Ray ScreenPointToRay ( Vector3 position ) {
			float perPixel = MathF.Tan( MathF.PI / 6 ) / 300;
			Vector3 direction = transform.rotation * new Vector3( ( position.x - 400 ) * perPixel, ( position.y - 300 ) * perPixel, 1 );
			direction.Normalize();
			return new Ray( transform.position, direction );
		}
	}
}
