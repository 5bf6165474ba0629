using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// The spinners turn at rotationPS and keep the angle in 0 to 360 across the wrap.
/// </summary>
public class SpinnerTests {

	[Fact]
	public void SpinnersTurnTheirWayAndWrap () {
		Engine.scenes[ "Spinners" ] = () => {
			new GameObject( "Y" ).AddComponent<RotateY>();
			new GameObject( "Z" ).AddComponent<RotateZ>();
			new GameObject( "NegZ" ).AddComponent<NegRotateZ>();
		};
		Engine.Open( "Spinners" );
		float[] last = { 0, 0, 0 };
		for ( int frame = 0 ; frame < 150 ; frame++ ) {
			Engine.Step( 1 / 30f );
			float[] now = { Angle( "Y" ).y, Angle( "Z" ).z, Angle( "NegZ" ).z };
			for ( int i = 0 ; i < 3 ; i++ ) {
				Assert.True( now[ i ] >= 0 && now[ i ] < 360 );
				// 90 degrees per second is 3 a frame, forward for two and back for NegRotateZ.
				Assert.Equal( i < 2 ? 3 : 357, ( now[ i ] - last[ i ] + 360 ) % 360, 2 );
				last[ i ] = now[ i ];
			}
		}
	}

	static Vector3 Angle ( string name ) {
		return GameObject.Find( name ).transform.localRotation.eulerAngles;
	}
}
