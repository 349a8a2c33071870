/*
 * Adapts a Perlin helper to Noise for one to three dimensions. The four-dimensional overload only
 * logs an error and returns 0.
 */
using AdvancedInspector;
using UnityEngine;

namespace NoiseSystem
{
	public class PerlinNoise : Noise
	{
		public override float Value( float x )
		{
			return Perlin.Noise( x );
		}

		public override float Value( float x, float y )
		{
			return Perlin.Noise( x, y );
		}

		public override float Value( float x, float y, float z )
		{
			return Perlin.Noise( x, y, z );
		}

		public override float Value( float x, float y, float z, float w )
		{
			LogE.Error( null, "4D Perlin noise not supported." );
			return 0;
		}
	}
}
