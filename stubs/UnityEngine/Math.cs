// Stand-in for the Unity engine: vectors, rotations and number helpers, handed on to System.Numerics.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine {

	/// <summary>
	/// A point or direction in the world.
	/// </summary>
	public struct Vector3 {

		public float x, y, z;

		public static readonly Vector3 zero = new Vector3( 0, 0, 0 );

		public Vector3 ( float x, float y, float z ) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3 ( N.Vector3 v ) : this( v.X, v.Y, v.Z ) {
		}

		internal N.Vector3 n {
			get { return new N.Vector3( x, y, z ); }
		}

		public static Vector3 operator + ( Vector3 a, Vector3 b ) { return new Vector3( a.n + b.n ); }
		public static Vector3 operator - ( Vector3 a, Vector3 b ) { return new Vector3( a.n - b.n ); }
		public static Vector3 operator * ( Vector3 a, float d ) { return new Vector3( a.n * d ); }

		// A near-zero vector stays zero.
		public void Normalize () {
			float length = Magnitude( this );
			this = length > 1e-5f ? this * ( 1 / length ) : zero;
		}

		public static float Magnitude ( Vector3 vector ) {
			return vector.n.Length();
		}

		/// <summary>
		/// Turns current toward target by at most maxRadiansDelta, its length toward target's by at
		/// most maxMagnitudeDelta.
		/// </summary>
		public static Vector3 RotateTowards ( Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta ) {
			float from = Magnitude( current ), to = Magnitude( target );
			if ( from < 1e-5f || to < 1e-5f ) {
				return current;
			}
			float length = from + Math.Clamp( to - from, -maxMagnitudeDelta, maxMagnitudeDelta );
			float angle = MathF.Acos( Math.Clamp( N.Vector3.Dot( current.n, target.n ) / ( from * to ), -1, 1 ) );
			if ( angle <= maxRadiansDelta ) {
				return target * ( length / to );
			}
			N.Vector3 axis = N.Vector3.Cross( current.n, target.n );
			axis = axis.LengthSquared() < 1e-10f ? N.Vector3.UnitY : N.Vector3.Normalize( axis );
			return new Vector3( N.Vector3.Transform( current.n, N.Quaternion.CreateFromAxisAngle( axis, maxRadiansDelta ) ) ) * ( length / from );
		}

		public override string ToString () {
			return string.Format( CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z );
		}
	}

	/// <summary>
	/// A rotation.
	/// </summary>
	public struct Quaternion {

		internal N.Quaternion q;

		public static readonly Quaternion identity = new Quaternion { q = N.Quaternion.Identity };

		const float Radians = MathF.PI / 180;

		// Degrees, applied around Z, then X, then Y.
		public static Quaternion Euler ( Vector3 euler ) {
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll( euler.y * Radians, euler.x * Radians, euler.z * Radians ) };
		}

		// The Euler angles back, each in 0 to 360.
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * new Vector3( 0, 0, 1 ), r = this * new Vector3( 1, 0, 0 ), u = this * new Vector3( 0, 1, 0 );
				bool level = MathF.Abs( f.y ) < 0.99999f;
				return new Vector3( Degrees( MathF.Asin( Math.Clamp( -f.y, -1, 1 ) ) ),
					Degrees( level ? MathF.Atan2( f.x, f.z ) : MathF.Atan2( -r.z, r.x ) ),
					Degrees( level ? MathF.Atan2( r.y, u.y ) : 0 ) );
			}
		}

		static float Degrees ( float radians ) {
			return ( radians / Radians % 360 + 360 ) % 360;
		}

		// Looks along forward with Y up; a zero vector gives identity.
		public static Quaternion LookRotation ( Vector3 forward ) {
			if ( Vector3.Magnitude( forward ) < 1e-5f ) {
				return identity;
			}
			N.Vector3 f = N.Vector3.Normalize( forward.n );
			N.Vector3 r = N.Vector3.Cross( N.Vector3.UnitY, f );
			// Straight up or down, right stays X.
			r = r.LengthSquared() < 1e-10f ? N.Vector3.UnitX : N.Vector3.Normalize( r );
			N.Vector3 u = N.Vector3.Cross( f, r );
			return new Quaternion { q = N.Quaternion.CreateFromRotationMatrix( new N.Matrix4x4( r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1 ) ) };
		}

		public static Quaternion Inverse ( Quaternion rotation ) {
			return new Quaternion { q = N.Quaternion.Inverse( rotation.q ) };
		}

		public static Quaternion operator * ( Quaternion a, Quaternion b ) {
			return new Quaternion { q = a.q * b.q };
		}

		public static Vector3 operator * ( Quaternion rotation, Vector3 point ) {
			return new Vector3( N.Vector3.Transform( point.n, rotation.q ) );
		}
	}

	public static class Mathf {

		public static float Clamp ( float value, float min, float max ) {
			return Math.Clamp( value, min, max );
		}
	}

	public static class Random {

		static readonly System.Random random = new System.Random();

		// max is excluded.
		public static int Range ( int min, int max ) {
			return random.Next( min, max );
		}
	}
}
